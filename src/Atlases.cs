/*
 * Four atlas lists are cached, one per egg atlas id, and each is loaded lazily on first use. Every
 * getter passes its own field by reference to GetAtlases, which fills the field only while it is
 * null, so Init just loads all four ahead of time. Release clears them so the next lookup loads
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Atlas registry on the child "Atlases" of Global. The egg atlases (large, small, button, serif)
/// are loaded through ABLoader from the s_ab_atlases rows of their id on Init or first use, and
/// dropped on Release at every scene change.
/// </summary>
public class Atlases : MonoBehaviour
{
	/// <summary>
	/// Null means not loaded yet. An empty list counts as loaded and is not retried until Release.
	/// </summary>
	List<UIAtlas> mGudetamaAtlases;
	List<UIAtlas> mGudetamaAtlasesSmall;
	List<UIAtlas> mGudetamaAtlasesButton;
	List<UIAtlas> mSerifAtlases;

	public void Init()
	{
		GetAtlases( ref mGudetamaAtlases, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG );
		GetAtlases( ref mGudetamaAtlasesSmall, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_SMALL );
		GetAtlases( ref mGudetamaAtlasesButton, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_BUTTON );
		GetAtlases( ref mSerifAtlases, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_SERIF );
	}

	/// <summary>
	/// Nulling the fields makes the next getter call load its atlases again.
	/// </summary>
	public void Release()
	{
		mGudetamaAtlases = null;
		mGudetamaAtlasesSmall = null;
		mGudetamaAtlasesButton = null;
		mSerifAtlases = null;
	}

	/// <summary>たまご(大)のスプライトを持つアトラス</summary>
	public UIAtlas GetContainAtlas( string spriteName )
	{
		return GetAtlasBySpriteName( spriteName, GetAtlases( ref mGudetamaAtlases, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG ) );
	}

	public UIAtlas GetGudetamaAtlasSmall( string spriteName )
	{
		return GetAtlasBySpriteName( spriteName, GetAtlases( ref mGudetamaAtlasesSmall, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_SMALL ) );
	}

	public UIAtlas GetGudetamaAtlasButton( string spriteName )
	{
		return GetAtlasBySpriteName( spriteName, GetAtlases( ref mGudetamaAtlasesButton, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_BUTTON ) );
	}

	public UIAtlas GetSerifAtlas( string serifId )
	{
		return GetAtlasBySpriteName( serifId, GetAtlases( ref mSerifAtlases, Constants.eAssetBundleAtlas.AB_ATLAS_ID_EGG_SERIF ) );
	}

	/// <summary>
	/// The field is passed by ref so that the load is stored in the caller's field. For example,
	/// GetSerifAtlas with mSerifAtlases null fills mSerifAtlases, and later calls reuse it.
	/// </summary>
	List<UIAtlas> GetAtlases( ref List<UIAtlas> atlases, Constants.eAssetBundleAtlas id )
	{
		if( atlases == null )
		{
			atlases = LoadAtlases( StaticDataLoader.GetABAtlasNamesById( id ) );
		}
		return atlases;
	}

	/// <summary>s_ab_atlasesの行(path, atlas_name)ごとにアトラスを読み込む。見つからない行は飛ばす</summary>
	public static List<UIAtlas> LoadAtlases( List<s_ab_atlases.Record> records )
	{
		List<UIAtlas> atlases = new List<UIAtlas>();
		foreach( s_ab_atlases.Record record in records )
		{
			UIAtlas atlas = ABLoader.Load<UIAtlas>( record.path, record.atlas_name );
			// Rows whose atlas fails to load are dropped, so the list can be shorter than the rows
			// or empty. An empty list makes every lookup return null.
			if( atlas != null ) atlases.Add( atlas );
		}
		return atlases;
	}

	/// <summary>スプライトを持つ最初のアトラス (なければnull)</summary>
	public static UIAtlas GetAtlasBySpriteName( string spriteName, List<UIAtlas> atlases )
	{
		// When two atlases hold the same sprite name, the one from the earlier row wins.
		foreach( UIAtlas atlas in atlases )
		{
			if( atlas != null && atlas.GetSprite( spriteName ) != null ) return atlas;
		}
		return null;
	}
}
