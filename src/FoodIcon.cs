/*
 * A tray icon for one food piece and how many of it the player holds. A drag starts a new piece
 * and a click goes to LunchBoxManager. Add and Sub keep the count label and the collider in step
 * as pieces leave and return.
 */
using UnityEngine;

public class FoodIcon : MonoBehaviour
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

	private UILabel mLabel;
	private UILabel label {
		get {
			if( mLabel == null ) {
				mLabel = gameObject.GetComponentInChildren<UILabel>();
			}
			return mLabel;
		}
	}

	[SerializeField]
	public int foodId;																// フードID
	[SerializeField]
	public eFOOD_CATEGORY eFoodCategory;											// フードのカテゴリー
	public int have;																	// 所持数

	private Vector2 setPosition;
	private Vector2 releasePosition;

	private void OnPress( bool isDown ) {
	}

	// A drag out of the icon (NGUI sends no OnClick after it) takes a new piece along; its release
	// is handled by the manager's TouchMove.
	private void OnDragStart() {
		LunchBoxManager.GetInstance().OnPressFoodIcon( this, true );
	}

	private void OnClick() {
		LunchBoxManager.GetInstance().OnClickFoodIcon( this );
	}

	public void Add() {
		++have;
		label.text = have.ToString();

		if( have > 0 ) {
			collider.enabled = true;
			label.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// At zero the collider is turned off, so the icon takes no more clicks or drags until Add
	/// brings the count back above zero. The label stays visible and shows 0.
	/// </summary>
	public void Sub() {
		--have;
		label.text = have.ToString();

		if( have <= 0 ) {
			collider.enabled = false;
		}
	}

	public void Init( int id, eFOOD_CATEGORY foodCategory, int haveNum, UIAtlas atlas, string iconName ) {
		foodId = id;
		sprite.atlas = atlas;
		sprite.spriteName = iconName;
		eFoodCategory = foodCategory;
		have = haveNum;

		// When none are held the count label is hidden, and Add shows it again.
		if( have > 0 ) {
			label.text = have.ToString();
		} else {
			label.gameObject.SetActive( false );
		}

		sprite.autoResizeBoxCollider = true;
		sprite.MakePixelPerfect();
	}
}
