/*
 * Shows the user's PurchaseJewel, PresentJewel and eggSpall counts, each followed by the counter
 * character, and registers Close for the back button.
 */
using UnityEngine;

public class PopupOptionGoldEgg : PopupOption
{
	UILabel mLabelGoldNum;
	UILabel labelGoldNum { get { if( mLabelGoldNum == null ) { mLabelGoldNum = transform.FindChild( "TransformObject/Info/Grid/Gold/LabelNum" ).GetComponent<UILabel>(); } return mLabelGoldNum; } }
	
	UILabel mLabelGoldFreeNum;
	UILabel labelGoldFreeNum { get { if( mLabelGoldFreeNum == null ) { mLabelGoldFreeNum = transform.FindChild( "TransformObject/Info/Grid/GoldFree/LabelNum" ).GetComponent<UILabel>(); } return mLabelGoldFreeNum; } }
	
	UILabel mLabelSilverNum;
	UILabel labelSilverNum { get { if( mLabelSilverNum == null ) { mLabelSilverNum = transform.FindChild( "TransformObject/Info/Grid/Silver/LabelNum" ).GetComponent<UILabel>(); } return mLabelSilverNum; } }



	public void Init()
	{
		// For example, a count of 120 is shown as "120こ".
		labelGoldNum.text		= globalObject.user.PurchaseJewel + "こ";
		labelGoldFreeNum.text	= globalObject.user.PresentJewel + "こ";
		labelSilverNum.text		= globalObject.user.eggSpall + "こ";

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void OnClickClose()
	{
		// Runs the back handler on top of the dispatcher, which is this popup's Close when Init's
		// registration is the latest one.
		BackButtonDispatcher.PopAndExecute();
	}
}
