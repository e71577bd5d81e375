/*
 * Holds records that describe, per prefab and object, which sprite, font or button target an
 * object links to and whether each asset is loaded from Resources or an asset bundle. A JSON text
 * is parsed into an Infos root holding a flat list of Info records. The GetInfo overloads then
 * filter that list by prefab name or by record type. Each typed Info constructor fills only its
 * own group of fields and leaves the others at their defaults.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class ABLinkInfo
{
	public const string CONF_ASSET = "ABLinkInfoConf";
	/// <summary>
	/// The file name is the asset name with the .bytes extension added.
	/// </summary>
	public const string CONF_FILE = "ABLinkInfoConf.bytes";

	/// <summary>
	/// Selects which group of Info fields carries meaning; each typed constructor sets it.
	/// </summary>
	public enum TYPE
	{
		SPRITE,
		UI_SPRITE,
		FONT,
		UI_FONT,
		UI_BUTTON
	}

	public enum LINK_TO
	{
		RESOURCES,
		ASSET_BUNDLE
	}

	/// <summary>
	/// Root of the parsed JSON; the mIsCut flags are plain values that no code here reads.
	/// </summary>
	public class Infos
	{
		public bool mIsCutSprite = false;
		public bool mIsCutFont = false;
		public bool mIsCutButton = false;

		public List<Info> mDatas = new List<Info>();
		
		public Infos() {
		}
	
		public int Count { get { return mDatas.Count; } }
		public void Add(Info info) {
			mDatas.Add( info );
		}
	}
	
	public class Info
	{
		public TYPE mType;
		public LINK_TO mLinkTo;
		/// <summary>
		/// The material can come from a different source than the sprite texture.
		/// </summary>
		public LINK_TO mSprMatLinkTo;
		public string mPrefabName = string.Empty;
		public string mObjName = string.Empty;
		
		public string mSprTexPath = string.Empty;
		public string mSprTexName = string.Empty;
		public SprRect mSprRect = new SprRect();
		public SprPivot mSprPivot = new SprPivot();
		public float   mSprPixelsPerUnit = 1.0f;
		public string  mSprMatPath = string.Empty;
		public string  mSprMatName = string.Empty;
		
		public String  mAtlasPath = string.Empty;
		public String  mAtlasName = string.Empty;
		public String  mSpriteName = string.Empty;
		
		public string  mFontPath = string.Empty;
		public string  mFontName = string.Empty;
		
		public string  mUIFontPath = string.Empty;
		public string  mUIFontName = string.Empty;
		public int     mUIFontSize = 32;

		/// <summary>
		/// Starts as an empty array; the UI_BUTTON constructor replaces it with whatever array is
		/// passed, including null.
		/// </summary>
		public UIButtonData[] mUIButtonDatas = new UIButtonData[0];

		/// <summary>
		/// Integer copy of a Rect; the constructor casts each float, truncating toward zero, so an
		/// x of 10.7 is stored as 10.
		/// </summary>
		public class SprRect
		{
			public int mX;
			public int mY;
			public int mWidth;
			public int mHeight;

			public SprRect() {}
		}
		public class SprPivot
		{
			public float mX;
			public float mY;
			public SprPivot() {}
		}

		/// <summary>
		/// Each entry names a target by path and name, a method name, and its own load source.
		/// </summary>
		public class UIButtonData
		{
			public LINK_TO mLinkTo;
			public string mPath = string.Empty;
			public string mName = string.Empty;
			public string mMethod = string.Empty;

			public UIButtonData() {}
		}
		
		/// <summary>
		/// Leaves every field at its default: empty strings, pixels per unit 1, UI font size 32 and
		/// mType SPRITE, the enum's first member.
		/// </summary>
		public Info() {
		}
		public Info(
			string prefab_name,
			string obj_name, LINK_TO link_to,
			string spr_tex_path, string spr_tex_name, Rect spr_rect,
			Vector2 spr_pivot, float spr_pixels_per_unit,
			LINK_TO spr_mat_link_to, string spr_mat_path, string spr_mat_name
			) {
			this.mType     = TYPE.SPRITE;
			this.mPrefabName = prefab_name;
			this.mObjName  = obj_name;
			this.mLinkTo   = link_to;

			this.mSprTexPath  = spr_tex_path;
			this.mSprTexName  = spr_tex_name;
			this.mSprRect                    = new SprRect();
			this.mSprRect.mX                 = (int)spr_rect.x;
			this.mSprRect.mY                 = (int)spr_rect.y;
			this.mSprRect.mWidth             = (int)spr_rect.width;
			this.mSprRect.mHeight            = (int)spr_rect.height;
			this.mSprPivot                   = new SprPivot();
			this.mSprPivot.mX                = spr_pivot.x;
			this.mSprPivot.mY                = spr_pivot.y;
			this.mSprPixelsPerUnit           = spr_pixels_per_unit;
			this.mSprMatLinkTo = spr_mat_link_to;
			this.mSprMatPath   = spr_mat_path;
			this.mSprMatName              = spr_mat_name;
		}

		public Info( 
			string prefab_name,
			string obj_name, LINK_TO link_to,
			string atlas_path, string atlas_name, string sprite_name
			) {
			this.mType     = TYPE.UI_SPRITE;
			this.mPrefabName = prefab_name;
			this.mObjName  = obj_name;
			this.mLinkTo   = link_to;

			this.mAtlasPath  = atlas_path;
			this.mAtlasName  = atlas_name;
			this.mSpriteName = sprite_name;
		}

		/// <summary>
		/// This overload and the UI_FONT one differ only by the trailing int font size, which is
		/// what picks FONT or UI_FONT at the call site.
		/// </summary>
		public Info( 
			string prefab_name,
			string obj_name, LINK_TO link_to,
			string font_path, string font_name
			) {
			this.mType     = TYPE.FONT;
			this.mPrefabName = prefab_name;
			this.mObjName  = obj_name;
			this.mLinkTo   = link_to;
			
			this.mFontPath  = font_path;
			this.mFontName  = font_name;
		}
		public Info( 
			string prefab_name,
			string obj_name, LINK_TO link_to,
			string ui_font_path, string ui_font_name, int ui_font_size
			) {
			this.mType     = TYPE.UI_FONT;
			this.mPrefabName = prefab_name;
			this.mObjName  = obj_name;
			this.mLinkTo   = link_to;
			
			this.mUIFontPath  = ui_font_path;
			this.mUIFontName  = ui_font_name;
			this.mUIFontSize = ui_font_size;
		}
		
		/// <summary>
		/// mLinkTo is not set here, so it stays at RESOURCES, the enum's first member.
		/// </summary>
		public Info(
			string prefab_name,
			string obj_name,
			UIButtonData[] ui_button_datas
			) {
			this.mType = TYPE.UI_BUTTON;
			this.mPrefabName = prefab_name;
			this.mObjName = obj_name;

			this.mUIButtonDatas = ui_button_datas;
		}
	}
	
	/// <summary>
	/// Null or empty text returns null without calling the parser.
	/// </summary>
	public static Infos Get( string json_text ) {
		if ( string.IsNullOrEmpty(json_text) == true ) {
			return null;
		}
		return MiniJsonWrapper.ToObject<Infos>( json_text );
	}
	
	/// <summary>
	/// Scans the list in order and returns a new list of the records whose prefab name matches
	/// exactly, using an ordinal, case-sensitive comparison; it is empty when nothing matches.
	/// </summary>
	public static List<Info> GetInfo( List<Info> datas, string prefab_name ) {
		List<Info> result = new List<Info>();
		foreach( var info in datas ) {
			if ( info.mPrefabName != prefab_name ) {
				continue;
			}
			result.Add( info );
		}
		return result;
	}
	
	/// <summary>
	/// Same scan as the prefab overload, matching on mType instead and keeping the source order.
	/// </summary>
	public static List<Info> GetInfo( List<Info> datas, TYPE type ) {
		List<Info> result = new List<Info>();
		foreach( var info in datas ) {
			if ( info.mType != type ) {
				continue;
			}
			result.Add( info );
		}
		return result;
	}
}
