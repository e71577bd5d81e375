/*
 * Shows one help topic. Init remembers the calling help tab, registers Close for the back button,
 * sets the title from the help id and builds one HelpContent row per record in the grid. Close
 * tells the calling tab to go back to IDLE, so it can open another topic.
 */
using UnityEngine;

public class PopupHelpContents : PopupController
{
	PopupOptionHelp m_PopupOptionHelp;

	UILabel mLabelTitle;
	UILabel labelTitle				{ get { if( mLabelTitle == null )	{ mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>(); }			return mLabelTitle; } }
	UIGrid mGrid;
	UIGrid grid						{ get { if( mGrid == null ) { mGrid = transform.FindChild( "TransformObject/ViewArea/ScrollView/Grid" ).GetComponent<UIGrid>(); } return mGrid; } }

	// ==========================================================

	public void Init( PopupOptionHelp _popupOptionHelp, int help_id )
	{
		// このポップアップにアクセスできるPopupOptionHelpオブジェクトを記憶.
		m_PopupOptionHelp = _popupOptionHelp;

		// 「戻る」ボタンが押されたときの動作を登録.
		BackButtonDispatcher.Add( Close );

		// 受けとったIDを元にタイトルを設定.
		labelTitle.text = StaticDataLoader.GetHelpTitleById( help_id );

		// ------------------------------
		
		// 受けとったIDを元にヘルプ本文を生成.
		s_help_datas.Record[] records				= StaticDataLoader.GetHelpDataById( help_id );

		// 生成するオブジェクトを読み込み.
		UnityEngine.Object origin_obj				= Resources.Load("Scenes/Option/HelpContent");

		// 各項目の高さの最大値をセルの高さにする.
		float cellHeight							= 0.0f;

		// ------------------------------

		// 加工して本文を表示.
		foreach( s_help_datas.Record record in records )
		{
			// オブジェクトを生成してHelpContents.csを起動する
			// Set parent, position and scale. ( position and scale should be called after SetParent for override. )
			GameObject contentObject	= (GameObject)Instantiate(origin_obj);
			HelpContent help_content	= contentObject.GetComponent<HelpContent>();
			// The parent is set first, so the zero position and unit scale apply relative to the
			// grid.
			contentObject.transform.parent	= this.grid.gameObject.transform;
			contentObject.transform.localPosition = Vector3.zero;
			contentObject.transform.localScale = Vector3.one;
			// Each row reports its height, and the largest becomes the grid's cell height. For
			// example, rows of 120, 200 and 80 give a cell height of 200.
			float contentHeight			= help_content.Init(record.text_id, record.image_id);
			if( cellHeight < contentHeight ) { cellHeight = contentHeight; }
		}
		grid.cellHeight = cellHeight;
		grid.Reposition();
	}

	// ======================================

	public override void Close()
	{
		base.Close();

		// ヘルプタブに自身が閉じたことを伝達.
		m_PopupOptionHelp.SetStae( PopupOptionHelp.eState.IDLE );
	}
}
