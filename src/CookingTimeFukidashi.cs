using UnityEngine;

/// <summary>
/// 料理時間を表示するふきだしの処理を記載するクラスです。
/// </summary>
public class CookingTimeFukidashi : GMonoBehaviour
{
	/// <summary>
	/// 画像管理のインスタンスです。
	/// </summary>
	UISprite mGudeImage;

	/// <summary>
	/// 画像の管理へアクセスします。
	/// </summary>
	UISprite gudeImage
	{
		get
		{
			if(mGudeImage == null)
			{
				mGudeImage	=	transform.FindChild("Pivot/Anim/Image").gameObject.GetComponent<UISprite>();
			}
			return	mGudeImage;
		}
	}

	/// <summary>
	/// 初期化をします。
	/// </summary>
	/// <param name="egg_id">Egg identifier.</param>
	public void Init(int egg_id)
	{
		// たまごのデータから画像のIDを取得する。
		var imageId			= StaticDataLoader.GetEggDataById( egg_id ).image_id;
		// The image ID is padded to three digits, so 7 gives "Chara_007"; the small atlas is then
		// looked up by that name.
		gudeImage.spriteName			= "Chara_" + imageId.ToString( "D3" );
		gudeImage.atlas						= globalObject.atlases.GetGudetamaAtlasSmall( gudeImage.spriteName );
		// Resizes the sprite to the pixel size of the new image after the atlas is changed.
		gudeImage.MakePixelPerfect();
	}
}
