/*
 * A debug list entry for one cook-ware grade. DebugMainCookWare instantiates it into its grid and
 * calls Init, which keeps the item and shows its display name.
 */
using UnityEngine;

public class DebugButtonGetMainCookWare : GMonoBehaviour
{
	private ShopItemBase	item;	

	//===================================================================================
	//UI
	//===================================================================================
	private UILabel			mLabel;

	private UILabel label
	{
		get
		{
			if( mLabel == null )
			{
				// Looked up once, by the child name Label; if that child or its UILabel is
				// missing, this line throws.
				mLabel = transform.FindChild( "Label" ).GetComponent<UILabel>();
			}
			return mLabel;
		}
	}	
	
	//===================================================================================
	//イベント
	//===================================================================================
	void OnClick()
	{		
	}

	//===================================================================================
	//外部関数
	//===================================================================================
	public void Init( ShopItemBase _item, int _level )
	{
		item = _item;
		// Init must run before the label is read, because item is null until then.
		label.text = item.drawName;
	}
}
