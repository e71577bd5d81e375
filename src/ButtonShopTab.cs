/*
 * A shop tab button that, when clicked, passes its serialized category to ShopManager.ChangeTab,
 * finding the ShopManager object by name if none was assigned.
 */
using UnityEngine;

/// <summary>
/// ショップの上部タブボタン
/// </summary>
public class ButtonShopTab : GMonoBehaviour
{
	[SerializeField]
	private Constants.SHOP_CATEGORY shopCategory;

	[SerializeField]
	private ShopManager shopManager = null;

	public void ChangeTab()
	{
		if( shopManager == null )
		{
			shopManager = GameObject.Find( "ShopManager" ).GetComponent< ShopManager >();
		}

		shopManager.ChangeTab( shopCategory );
	}

	public Constants.SHOP_CATEGORY GetShopCategory()
	{
		return shopCategory;
	}
}
