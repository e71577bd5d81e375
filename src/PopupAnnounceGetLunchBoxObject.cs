using UnityEngine;

/// <summary>
/// The announcement of a lunch box object the user got: the announcement text and the object's icon.
/// </summary>
public class PopupAnnounceGetLunchBoxObject : PopupAnnounce
{
	UISprite mIcon;
	UISprite icon { get { if( mIcon == null ) { mIcon = transform.FindChild( "TransformObject/Icon" ).GetComponent<UISprite>(); } return mIcon; } }

	public override void Init( AnnounceData info, UserAnnounce.eAnnouncePlace place )
	{
		base.Init( info, place );

		s_lunchbox_objects.Record data = StaticDataLoader.GetLunchboxDataByID( info.id );
		if( data == null ) { return; }
		var atlases		= Atlases.LoadAtlases( StaticDataLoader.GetABAtlasNamesById( Constants.eAssetBundleAtlas.AB_ATLAS_ID_LUNCHBOX ) );
		icon.atlas		= Atlases.GetAtlasBySpriteName( data.icon, atlases );
		icon.spriteName	= data.icon;
	}
}
