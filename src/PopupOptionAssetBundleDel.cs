/*
 * Popup for deleting downloaded asset bundles. Init sets its texts and registers Close for the
 * back button. The delete button reloads banner data, closes the bundle loader, clears its cache
 * and restarts the app.
 */
using UnityEngine;

public class PopupOptionAssetBundleDel : PopupOption
{
	UILabel mText;
	UILabel text { get { if( mText == null ) { mText = transform.FindChild( "TransformObject/TextBack/Text" ).GetComponent<UILabel>(); } return mText; } }

	UILabel mLabelTitle;
	UILabel labelTitle { get { if( mLabelTitle == null ) { mLabelTitle = transform.FindChild("TransformObject/LabelTitle" ).GetComponent<UILabel>(); } return mLabelTitle; } }

	// ======================================================================

	/**
	初期化.
	*/
	public void Init()
	{
		// ポップアップ内ラベル設定.
		labelTitle.text = StaticDataLoader.GetSystemTextByKey( "asset_bundle_del_title" );
		text.text		= StaticDataLoader.GetSystemTextByKey( "asset_bundle_del_text" );

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	/**
	本体削除ボタン押下時の挙動.
	*/
	public void OnClickDelete()
	{
		// AB削除処理.
		BannerManager.ReloadAbData();
		// The loader is closed before its cache is cleaned, and the restart comes after both.
		ABLoader.Close( null );
		ABLoader.CleanCache();

		// 再起動しないとAB内のAssets消せないのでアプリ再起動.
		globalObject.AppRestart();
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	void OnDestroy()
	{
	}
}
