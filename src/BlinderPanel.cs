/*
 * This panel drives scene transitions through its Animator and spawns a tap effect at each new
 * touch or left click. PlayClose plays "Blind". OnCloseEnd then asks SceneManager to swap the
 * scene, and PlayOpen plays "ToScene". OnOpenEnd goes back to "Standby" and tells the new scene
 * root that the change is done. Start loads the TapEffect prefab from Resources, and each tap
 * clones it under this panel.
 */
using UnityEngine;


/// <summary>
/// BlinderPanel, インフォメーションパネル
/// </summary>
public class BlinderPanel : MonoBehaviour {

	private SceneManager smInstance;
	public SceneManager sceneManager{
		get {
			if (smInstance == null) {
				// The SceneManager is found once through SceneManager.Search and then cached.
				smInstance = SceneManager.Search ();
			}
			return smInstance;
		}
	}

	public Animator iAnimator;
	public Animator animator{
		get {
			if (iAnimator == null) {
				iAnimator = GetComponent<Animator>();
			}
			return iAnimator;
		}
	}
	
	#region タップエフェクト関連
	private GameObject touchEffect;

	void Start() {
		/**------------------------------------------------
		 * タップエフェクトの作成
		 -------------------------------------------------*/
		Object obj = Resources.Load("TapEffect/TapEffect");
		// The loaded prefab itself is deactivated, so every clone starts inactive until
		// CreateTapObject positions it and activates it.
		touchEffect = obj as GameObject; 


		// 非表示す
		touchEffect.SetActive(false);
	}
	#endregion
	private GameObject mInputStealer;
	public GameObject inputStealer {
		get {
			if (mInputStealer == null) {
				mInputStealer = transform.Find ("InputStealer").gameObject;
			}
			return mInputStealer;
		}
	}
	
	/// <summary>
	/// 更新。
	/// </summary>
	void Update() {
        
        #region タップエフェクトの生成		
		//シングルタップ があったら
        if (Input.touchCount > 0)
        {
            // Each touch that began this frame gets its own effect. The mouse branch runs only
            // when there are no touches, so a single tap never spawns two effects.
            var touch = Input.touches;

            if (null != touch)
            {
                // フレームに入ってきた touch すべてに対して処理を回す
                foreach (var t in touch)
                {
                    if (TouchPhase.Began == t.phase)
                    {
                        CreateTapObject(t.position);
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            var pos = (Vector2)Input.mousePosition;
            CreateTapObject(pos);
        }
        #endregion
	}
    
    /// <summary>
    /// TapEffectを生成します。
    /// </summary>
    /// <param name="screenPos">Screen position.</param>
    private void CreateTapObject(Vector2 screenPos) {
        // The Vector2 cast drops the z of the world point, and the local z is set to 0 further
        // down.
        var worldPos = (Vector2)Camera.main.ScreenToWorldPoint(screenPos);

		///**------------------------------------------------
		// * タップエフェクトをここでリアルタイムに生成
		// -------------------------------------------------*/
        var o = Instantiate(touchEffect) as GameObject;
		
		// HierarchyにもPrefab化した時のインスペクタにも登録されないので
		// ここで、このGameObject（TouchEffect.cs持ってるやつ）を親オブジェクトとして登録する
		// こうしないとTouchEffect.csが有効にならない
		o.transform.parent = transform;
		o.transform.position = worldPos;
		
		// 親の高さが０に設定されていないと２Dの判定がなくなるらしいので
		o.transform.localPosition = new Vector3(o.transform.localPosition.x, o.transform.localPosition.y, 0);
		
		// localScaleが0になっているので掛け算しても0になっちゃって表示されないので・・・。
		o.transform.localScale = Vector3.one;
        o.SetActive(true);
    }

	#region タップエフェクトの消去	
	/// <summary>
	/// Destroys every TapEffect found under this panel, including effects that are still playing.
	/// </summary>
	public void DeleteTapEffectAll(){
		// 現在出現しているTapEffectを全て消去
		TapEffect[] childTapEffect = this.GetComponentsInChildren<TapEffect>();
		foreach(TapEffect child in childTapEffect){
			Destroy(child.gameObject);
		}
	}
	#endregion



	#region Blinder系
	public void PlayClose() {
		animator.Play("Blind");
	}
	public void OnCloseEnd() {
		// Called with no argument, so it loads the scene name that ChangeSceneWithAnimation stored
		// earlier.
		sceneManager.ChangeScene ();
	}
	public void PlayOpen() {
		animator.Play("ToScene");
	}
	public void OnOpenEnd() {
		animator.Play("Standby");
        // The scene root gets OnSceneChanged only after the open animation has finished.
        sceneManager.sceneRootObject.SendMessage("OnSceneChanged");
	}
	public void OnInputStealer() {
	}
	#endregion
}
