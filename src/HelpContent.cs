using UnityEngine;

/// <summary>
/// One help item: its text (s_helps) above its picture (a sprite of the help atlases named
/// HELP_IMAGE_FORMAT with the image id; image id 0 means no picture).
/// </summary>
public class HelpContent : MonoBehaviour
{
	const string HELP_IMAGE_FORMAT = "HelpImg{0:D2}";

	UILabel mLabelText;
	UILabel labelText { get { if( mLabelText == null ) { mLabelText = transform.FindChild( "Label" ).GetComponent<UILabel>(); } return mLabelText; } }

	UISprite mImage;
	UISprite image { get { if( mImage == null ) { mImage = transform.FindChild( "Image" ).GetComponent<UISprite>(); } return mImage; } }

	/// <summary>
	/// Sets the text and the picture and returns the item's height: the text's plus the picture's.
	/// </summary>
	public float Init( int text_id, int image_id )
	{
		labelText.text = ( StaticDataLoader.GetHelpTextById( text_id ) ?? string.Empty ).Replace( "\\n", "\n" );
		float height = labelText.height;

		if( image_id <= 0 )
		{
			image.gameObject.SetActive( false );
			return height;
		}

		string spriteName	= string.Format( HELP_IMAGE_FORMAT, image_id );
		image.atlas			= PopupOptionHelp.GetContainAtlas( spriteName );
		image.spriteName	= spriteName;
		image.MakePixelPerfect();
		image.gameObject.SetActive( true );
		return height + image.height;
	}
}
