using UnityEngine;

/// <summary>
/// The announcement of a shop item that became available: its mark ("NEW!"), icon, text and price.
/// Shown from a queue check (place HOME/DISCOVER: the next announcement follows on close) or from
/// the shop (place UNKNOWN: nothing follows).
/// </summary>
public class PopupAnnounceShop : PopupAnnounce
{
	UILabel mLabelName;
	UILabel labelName { get { if( mLabelName == null ) { mLabelName = transform.FindChild( "TransformObject/LabelName" ).GetComponent<UILabel>(); } return mLabelName; } }

	UISprite mIcon;
	UISprite icon { get { if( mIcon == null ) { mIcon = transform.FindChild( "TransformObject/Icon" ).GetComponent<UISprite>(); } return mIcon; } }

	UILabel mLabelPrice;
	UILabel labelPrice { get { if( mLabelPrice == null ) { mLabelPrice = transform.FindChild( "TransformObject/Price/LabelNum" ).GetComponent<UILabel>(); } return mLabelPrice; } }

	GameObject mGoldIcon;
	GameObject goldIcon { get { if( mGoldIcon == null ) { mGoldIcon = transform.FindChild( "TransformObject/Price/IconGold" ).gameObject; } return mGoldIcon; } }

	public void Init( AnnounceShop shop, UserAnnounce.eAnnouncePlace place )
	{
		mPlace = place;

		labelName.text		= shop.name;
		labelExplain.text	= shop.explain;
		labelPrice.text		= shop.gp.ToString();
		goldIcon.SetActive( shop.priceType == PRICE_TYPE.GOLD_GP );

		var atlases		= Atlases.LoadAtlases( StaticDataLoader.GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON ) );
		icon.atlas		= Atlases.GetAtlasBySpriteName( shop.spriteName, atlases );
		icon.spriteName	= shop.spriteName;

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}
}
