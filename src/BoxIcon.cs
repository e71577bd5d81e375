/*
 * Shows a lunch box choice as a clickable icon: clicks go to LunchBoxManager, SetSelecting marks
 * it as the one selected icon among its siblings, and Init sets its id, category and picture.
 */
using UnityEngine;

public class BoxIcon : MonoBehaviour
{
	private UISprite mSprite;
	private UISprite sprite {
		get {
			if( mSprite == null ) {
				mSprite = gameObject.GetComponent<UISprite>();
			}
			return mSprite;
		}
	}

	[SerializeField]
	public int foodId;																// お弁当ID
	[SerializeField]
	public eFOOD_CATEGORY eFoodCategory;											// フードのカテゴリー

	private UISprite mSelectingIcon;
	private UISprite selectingIcon {
		get {
			if( mSelectingIcon == null ) {
				mSelectingIcon = transform.FindChild( "SelectedIcon" ).GetComponent<UISprite>();
			}
			return mSelectingIcon;
		}
	}

	private void OnClick() {
		LunchBoxManager.GetInstance().OnClickBoxIcon( this );
	}

	/// <summary>
	/// Clears the mark on every BoxIcon under the same parent, this one included, then marks this
	/// one when flag is true. Passing false leaves none selected.
	/// </summary>
	public void SetSelecting( bool flag ) {
		BoxIcon[] icons = transform.parent.GetComponentsInChildren<BoxIcon>();
		foreach( BoxIcon icon in icons ) {
			icon.DisableSelectingIcon();
		}

		if( flag == true ) {
			sprite.color = Color.gray;
			selectingIcon.gameObject.SetActive( true );
		}
	}

	public void DisableSelectingIcon() {
		sprite.color = Color.white;
		selectingIcon.gameObject.SetActive( false );
	}

	public void Init( int id, eFOOD_CATEGORY foodCategory, UIAtlas atlas, string iconName ) {
		foodId = id;
		sprite.atlas = atlas;
		sprite.spriteName = iconName;
		eFoodCategory = foodCategory;
		sprite.autoResizeBoxCollider = true;
		sprite.MakePixelPerfect();
	}
}
