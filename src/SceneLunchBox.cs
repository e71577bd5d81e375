using UnityEngine;

/// <summary>
/// ランチボックスシーンを管理する: opens the editor once the game is on standby and saves it when
/// the scene is left.
/// </summary>
public class SceneLunchBox : GMonoBehaviour
{
	/// <summary>
	/// 読み込み状態 trueで読み込みが終了; setting true sends the loaded notifications.
	/// </summary>
	public bool IsLoaded
	{
		get { return this.isLoaded; }
		set
		{
			if( value == true ) {
				SendMessage( "AnnounceLoaded" );
				SendMessage( "OnSceneLoaded" );
			}
			this.isLoaded = value;
		}
	}

	private bool isLoaded;

	private LunchBoxManager mLunchBoxManager;
	private LunchBoxManager lunchBoxManager
	{
		get {
			if( mLunchBoxManager == null ) {
				mLunchBoxManager = GetComponentInChildren<LunchBoxManager>();
			}
			return mLunchBoxManager;
		}
	}

	private void Start()
	{
		BackButtonDispatcher.Clear();
		BackButtonDispatcher.Add( SceneHome.Boot, false );

		HeaderAccessor.headerObject.SetActive( true );
		HeaderAccessor.footerObject.SetActive( true );
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}

	private void Update()
	{
		if( IsLoaded ) {
			return;
		}
		if( globalObject.IsStandby() ) {
			IsLoaded = true;
		}
	}

	/// <summary>
	/// シーンロード時イベント関数: opens the editor with the saved box.
	/// </summary>
	private void OnSceneLoaded()
	{
		lunchBoxManager.Init();
	}

	/// <summary>
	/// シーン終了時イベント関数 (SceneManager, before the scene is destroyed): saves the box.
	/// </summary>
	private void OnSceneClose()
	{
		if( isLoaded ) {
			lunchBoxManager.Finish();
		}
	}
}
