/*
 * Runs a frame-driven state machine for the home screen, with each eHOME_STATE paired in the
 * Inspector with a HomeStateObjectBase. A change is requested by reserving the next state rather
 * than switching at once. Init registers the instance in a static field, marks the current state
 * INVALID and reserves INITIALIZE, then swaps immediately. Every Update steps the current state
 * object and then swaps, calling Final on the old object and Init on the new one. It also holds
 * the flags read through IsLevelUp, IsNewGudetama and IsTutorial.
 */
using UnityEngine;

public class HomeStateManagement : MonoBehaviour {

	//***************************************************
	// Inspecterに公開する変数
	//***************************************************	
	[SerializeField]
	private HomeStatePair[] m_homeStateObjects;

	//***************************************************
	// プライベート変数
	//***************************************************
	// ステート管理
	private eHOME_STATE					m_eCurrentState;				// 現在のステート
	/// <summary>
	/// At the next SwapState the reserved state replaces the current one. Reserving the current
	/// state again changes nothing and does not re-run Init.
	/// </summary>
	private eHOME_STATE					m_eReservedState;				// 次にセットするステート
	private HomeStateObjectBase			m_CurrentStateObject;			// 現在のステートオブジェクトを保持するためのポインタ
    
	/// <summary>
	/// These two flags are static, so they outlive any one instance and are not reset by Init,
	/// unlike mIsTutorial.
	/// </summary>
	private static bool mIsLevelUp = false;
    private static bool mIsNewGudetama = false;
	private bool mIsTutorial = false;


	//***************************************************
	// 関数定義
	//***************************************************

	private static HomeStateManagement gHomeeStateManagement = null;
	
	/// <summary>
	/// Returns the instance registered by Init, or null before Init and after that instance is
	/// destroyed.
	/// </summary>
	public static HomeStateManagement GetHomeStateManagement()
	{
		return gHomeeStateManagement;
	}
	private static void DestoroyHomeStateManegement()
	{
		gHomeeStateManagement = null;
	}
	private static void SetHomeStateManagement(HomeStateManagement homeStateManagement)
	{
		gHomeeStateManagement = homeStateManagement;
	}
		
	void Start(){}
    
    void OnDestroy()
	{
		DestoroyHomeStateManegement();
	}

	//*******************************************
	// 初期化処理
	//*******************************************
	public void Init()
	{
		// ステートマネージャを設定
		SetHomeStateManagement(this);

		// 現在指定できないステートを指定
		m_eCurrentState = eHOME_STATE.INVALID;
		// 初期化ステートを指定
		m_eReservedState = eHOME_STATE.INITIALIZE;
		// ステートのオブジェクトポインタを解放
		m_CurrentStateObject = null;
		mIsTutorial = false;

		// ステートを適用
		SwapState();
	}

	//*******************************************
	// 更新処理
	//*******************************************
	void Update()
	{
		// 状態管理のための更新処理
		if(m_CurrentStateObject != null){
			// Step runs before SwapState, so a state reserved inside Step has the old object's
			// Final and the new object's Init called within this same Update.
			m_CurrentStateObject.Step();
		}
		SwapState();
	}
	
	//*******************************************
	// SetState
	// 次の状態をセットしておく
	//*******************************************
	public void ReserveNextState(eHOME_STATE eReserveState){
		m_eReservedState = eReserveState;
	}
	
	//*******************************************
	// ステートを入れ替える
	//*******************************************
	private void SwapState()
	{
		// 変更予約されている状態が現在のステートと違うかどうか
		if ( m_eReservedState != m_eCurrentState )
		{
			// The lookup has to find a pair for the reserved state, since Init is called on its
			// result directly.
			m_eCurrentState = m_eReservedState;
			
			// 古いステートの終了処理
			if(m_CurrentStateObject != null){
				m_CurrentStateObject.Final();
			}
			
			// ステートが変わったので更新
			m_CurrentStateObject = GetStateObject(m_eCurrentState);
			
			// ステートの初期化と通知
			m_CurrentStateObject.Init();
		}
	}
	
	#region アクセッサ
	//*******************************************
	// 指定したステートのオブジェクトを取得
	//*******************************************
	public HomeStateObjectBase GetStateObject(eHOME_STATE eHomeState)
	{
		// 初期値をnullにしておく
		HomeStateObjectBase returnObj = null;

		// Linear search: with duplicate entries for a state the first one wins. It returns null
		// when there is no match or the array is unset.
		if (m_homeStateObjects != null)
		{
			foreach( HomeStatePair pair in m_homeStateObjects )
			{
				if (pair.state == eHomeState)
				{
					returnObj = pair.stateObject;
					break;
				}
			}
		}
		return returnObj;
	}
	
    //*******************************************
    // 現在のステートを取得
    //*******************************************
    public eHOME_STATE GetCurrentState(){ return m_eCurrentState; }

    //*******************************************
    // 現在のステートオブジェクトを取得
    //*******************************************
    public HomeStateObjectBase GetCurrentStateObject(){ return GetStateObject(m_eCurrentState); }

    //*******************************************
    // ファイナライズ
    //*******************************************
    public void finalize(){}

    public bool IsNewGudetama() { return mIsNewGudetama; }
    /// <summary>
    /// Writes a static field, so the value is shared by all instances.
    /// </summary>
    public void SetIsNewGudetama(bool is_new_gudetama) { mIsNewGudetama = is_new_gudetama; }
    
    public bool IsLevelUp() { return mIsLevelUp; }
    public void SetIsLevelUp(bool is_level_up) { mIsLevelUp = is_level_up; }
    
    public bool IsTutorial() { return mIsTutorial; }
    public void SetTutorial(bool flag) { mIsTutorial = flag; }

    /// <summary>
    /// Serializable so that pairs can be edited as an array in the Inspector.
    /// </summary>
    [System.Serializable]
    public class HomeStatePair
    {
        [SerializeField]
        public eHOME_STATE state;
        [SerializeField]
        public HomeStateObjectBase stateObject;
    }
	#endregion アクセッサ
}
