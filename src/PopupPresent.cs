using UnityEngine;

/// <summary>
/// Shows a received present: its name and the server's text. With is_give_out the present is given
/// to the user here (Present.GiveOutPresent takes the last received one from PresentServer).
/// </summary>
public class PopupPresent : PopupController
{
	UILabel mLabelName;
	UILabel labelName { get { if( mLabelName == null ) { mLabelName = transform.FindChild( "TransformObject/LabelName" ).GetComponent<UILabel>(); } return mLabelName; } }

	UILabel mLabelDesc;
	UILabel labelDesc { get { if( mLabelDesc == null ) { mLabelDesc = transform.FindChild( "TransformObject/Explain/Label" ).GetComponent<UILabel>(); } return mLabelDesc; } }

	public void Init( int content_id, int content_type, string desc, bool is_give_out )
	{
		labelName.text	= StaticDataLoader.GetDispName( (Present.eType)content_type, content_id );
		labelDesc.text	= ( desc ?? string.Empty ).Replace( "\\n", "\n" );

		if( is_give_out )
		{
			Present.GiveOutPresent();
		}

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}
}
