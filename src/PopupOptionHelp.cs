/*
 * Lists help topics as buttons and opens a PopupHelpContents for the one pressed. Init clears the
 * grid, makes one tab per help title record named by its id, lays the tabs out and resets the
 * state to IDLE. OpenHelp acts only while IDLE and stays in OPEN_POPUP until the content popup
 * calls SetStae. Help atlases are loaded on first use into a static list shared by all instances,
 * and that list is dropped on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupOptionHelp : PopupOption
{
	public enum eState
	{
		IDLE = 0,		// 待機状態.
		OPEN_POPUP,		// ポップアップ表示中.
	}

	private eState state;

	// 生成するポップアップ.
	[SerializeField] private PopupHelpContents targetPopup;

	const string HELP_ATLAS_PATH = "Atlas/HelpImg";

	static List<UIAtlas> mHelpAtlases = null;
	static List<UIAtlas> helpAtlases
	{
		get
		{
			if( mHelpAtlases == null )
			{
				// Loaded once; later GetContainAtlas calls reuse the list until OnDestroy clears
				// it.
				var records = StaticDataLoader.GetABAtlasNamesById(Constants.eAssetBundleAtlas.AB_ATLAS_ID_HELP);
				mHelpAtlases = Atlases.LoadAtlases( records );
			}
			return mHelpAtlases;
		}
	}

	public static UIAtlas GetContainAtlas( string spriteName )
	{
		return Atlases.GetAtlasBySpriteName( spriteName, helpAtlases );
	}

	// ---------- 公開メソッド ----------

	public void Init()
	{
		UIGrid grid					= transform.FindChild( "TransformObject/ScrollView/Grid" ).GetComponent<UIGrid>();
		// Removes tabs left by an earlier Init, so repeated calls don't stack duplicate tabs.
		deleteGridChildren(grid.gameObject);
		UnityEngine.Object	origin_obj = Resources.Load("Scenes/Option/HelpTab");

		// マスタを参照して、ヘルプのタイトル数を返す.
		// また、取得したデータを並び替える.
		s_help_title s_titleText	= StaticDataLoader.s_HelpTitleTexts;

		// 各行のIDを読んで、ボタンリストのラベルを書き換え.
		foreach( s_help_title.Record record in s_titleText.records )
		{
			// 指定位置にボタンを生成し、名前とラベルを変更する.
			GameObject new_help_tab			= (GameObject)Instantiate( origin_obj );
			new_help_tab.transform.parent	= grid.transform;
			new_help_tab.transform.localPosition = Vector3.zero;
			new_help_tab.transform.localScale = Vector3.one;
			// The tab's name carries the help id, for example 7 becomes "7", and OpenHelp parses
			// it back through UIButton.current.
			new_help_tab.name				= record.id.ToString();
			new_help_tab.transform.FindChild( "Label" ).GetComponent<UILabel>().text = record.title;

			// 押下後の挙動を登録.
			EventDelegate.Add( new_help_tab.GetComponent<UIButton>().onClick, new EventDelegate(this, "OpenHelp") );
		}

		// リストグリッドを再配置.
		grid.Reposition();
		grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		state = eState.IDLE;

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	private void deleteGridChildren( GameObject parent )
	{
		// Destroy takes effect at the end of the frame, so childCount stays fixed while the loop
		// walks every index; deactivating hides each child at once.
		for ( int i = 0; i < parent.transform.childCount; ++i )
		{
			parent.transform.GetChild(i).gameObject.SetActive(false);
			Destroy(parent.transform.GetChild(i).gameObject);
		}
	}

	/**
	ヘルプコンテンツのポップアップを生成する.
	*/
	public void OpenHelp()
	{
		// 状態が「IDLE」じゃないなら処理抜け.
		if( this.state != eState.IDLE ) { return; }

		// 状態を「ポップアップの表示中」に変更.
		state = eState.OPEN_POPUP;

		GameObject popup = targetPopup.OpenByChildAndGetInstance();
		popup.transform.GetComponent<PopupHelpContents>().Init( this, int.Parse( UIButton.current.name ) );
	}

	/**
	ステートを切替える.
	*/
	public void SetStae( eState new_state )
	{
		state = new_state;
	}

	void OnDestroy()
	{
		// Clearing the static cache makes the next access load the atlases again.
		mHelpAtlases = null;
	}
}
