/*
 * Shows the fund settlement text for a PopupAgreement parent. Records 0 and 2 fill the title and
 * body, and closing tells the parent to return to idle.
 */
using UnityEngine;

public class PopupOptionFundSuttlement : PopupOption
{
	UILabel mLicence;
	UILabel licence { get{ if( mLicence == null ) { mLicence = transform.FindChild( "TransformObject/ScrollPanel/Label" ).GetComponent<UILabel>(); } return mLicence; } }

	UILabel mLabelTitle;
	UILabel labelTitle { get{ if( mLabelTitle == null ) { mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>(); } return mLabelTitle; } }

	PopupAgreement mParent;

	public void Init( PopupAgreement parent )
	{
		mParent = parent;
		labelTitle.text = StaticDataLoader.s_FundSuttlementText.records[0].Text;
		licence.text	= StaticDataLoader.s_FundSuttlementText.records[2].Text;

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		// Init must run first, because mParent is set only there; the parent is told before the
		// base close runs.
		mParent.SetStateIdle();
		base.Close();
	}
	void OnDestroy()
	{
	}
}
