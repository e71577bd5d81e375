/*
 * Runs the option scene. Start resets the back-button stack so back returns home, shows the header
 * and footer with the home-reload button hidden, and sets the banner text. Update polls
 * globalObject.IsStandby each frame until it returns true, then sets IsLoaded. The IsLoaded setter
 * sends AnnounceLoaded and OnSceneLoaded before storing the flag, and OnSceneLoaded re-initialises
 * the header and the child OptionManager. Boot is the static entry point that asks the scene
 * manager to switch to "Option".
 */
using UnityEngine;

/// <summary>
/// オプションシーンを管理する
/// </summary>
public class SceneOption : GMonoBehaviour
{

	//-------------------------------------------
	//
	// 変数
	//
	//-------------------------------------------

	// -------------------
	// プロパティ
	// -------------------
	
	/// <summary>
	/// 読み込み状態 trueで読み込みが終了
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			return this.isLoaded;
		}
		set
		{
			// 読み込み完了時は通知を送る
			if (value == true)
			{
				// Both messages are sent before isLoaded is assigned, so a receiver that reads
				// IsLoaded still sees false.
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			
			// 値をセットして終了
			this.isLoaded = value;
		}
	}

	// -------------------
	// プライベート
	// -------------------

	/// <summary>
	/// 読み込み状態
	/// </summary>
	private bool isLoaded;

	//-------------------------------------------
	//
	// 内部メソッド
	//
	//-------------------------------------------

	private void Start ()
	{
		// Clearing first drops entries left by the previous scene, so SceneHome.Boot becomes the
		// only back action here.
		BackButtonDispatcher.Clear();
		BackButtonDispatcher.Add(SceneHome.Boot, false);

        HeaderAccessor.headerObject.SetActive(true);
        HeaderAccessor.footerObject.SetActive(true);
        HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

        HeaderAccessor.panelObject.GetComponent<Header>().Init();

        UILabel bannerLabel = transform.FindChild("Camera(00)Main/2DOpacity/Panel(00)back/Banner/Label").GetComponent<UILabel>();
        bannerLabel.text = StaticDataLoader.GetCommonTextByKey("menu_title");
	}

	private void Update ()
	{
		// 読み込みが終わっていたら早期リターン
		if (IsLoaded)
		{
			// After loading, Update never reaches the setter again, so the load notifications are
			// sent only once.
			return;
		}
		
		// 処理が終わったら終了する
		if (globalObject.IsStandby())
		{
			IsLoaded = true;
		}
		
	}

	//-------------------------------------------
	//
	// 外部から利用されるメソッド
	//
	//-------------------------------------------

	/// <summary>
	/// オプションシーンを呼び出す
	/// </summary>
	public static void Boot ()
	{
		SceneManager.Search().ChangeSceneWithAnimation("Option");

	}

	/// <summary>
	/// シーン切り替え開始時イベント関数
	/// </summary>
	private void OnSceneChanged()
	{
		// 入力受付を止める
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}
	
	/// <summary>
	/// シーンロード時イベント関数
	/// </summary>
	private void OnSceneLoaded()
	{
        HeaderAccessor.panelObject.GetComponent<Header>().Init();

        gameObject.GetComponentInChildren<OptionManager>().Init();
	}
}
