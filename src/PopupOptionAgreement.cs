/*
 * Terms-of-use popup: Init puts the agreement data's first record in the title and its second
 * record in the body, then registers Close for the back button.
 */
using UnityEngine;

public class PopupOptionAgreement : PopupOption
{
	// ポップアップの見出し.
	UILabel mLabelTitle;
	UILabel labelTitle { get{ if( mLabelTitle == null ) { mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>(); } return mLabelTitle; } }

	// 利用規約本文.
	UILabel mAgreement;
	UILabel agreement { get{ if( mAgreement == null ) { mAgreement = transform.FindChild( "TransformObject/ScrollPanel/Label" ).GetComponent<UILabel>(); } return mAgreement; } }

	public void Init()
	{
		// Needs at least two agreement records, or indexing past the end throws.
		labelTitle.text = StaticDataLoader.s_Agreement.records[0].Text;
		agreement.text	= StaticDataLoader.s_Agreement.records[1].Text;

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	void OnDestroy()
	{
	}
}
