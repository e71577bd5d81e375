/*
 * Fills one cookware button of the dictionary list from a CookWareData and opens that cookware's
 * popup when clicked. Init sets the icon, a discovered/total egg counter and the object name. The
 * lazy properties look up the named child widgets once and cache them. Init must run before
 * OnClick, since OnClick reads cookWareData's id.
 */
using UnityEngine;

public class ButtonDictionaryCookWare : MonoBehaviour 
{
	private string NAME_COOK_WARE_ICON_SPRITE = "CookWareIcon";
	private UISprite mIconSprite;
	private UILabel mDiscoverCountLabel;
	[SerializeField] private PopupPanelController dictionaryCookWarePopup;	// ポップアップ.
	
	private CookWareData cookWareData;	// 表示する料理器具.
	
	private UISprite iconSprite {
		get {
			if( mIconSprite == null ) {
				mIconSprite = this.transform.FindChild( "Icon" ).GetComponent<UISprite>();
			}
			return mIconSprite;
		}
	}
	private UILabel discoverCountLabel {
		get {
			if( mDiscoverCountLabel == null ) {
				mDiscoverCountLabel = this.transform.FindChild( "LabelDiscoverCount" ).GetComponent<UILabel>();
			}
			return mDiscoverCountLabel;
		}
	}
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="_cookWareData"> 料理器具データ</param>
	public void Init( CookWareData _cookWareData )
	{
		cookWareData = _cookWareData;
		
		this.transform.localScale = Vector3.one;
		// With id 7 the sprite name becomes CookWareIcon007, because ToString("D3") pads the id to
		// at least three digits.
		iconSprite.spriteName = NAME_COOK_WARE_ICON_SPRITE + cookWareData.id.ToString( "D3" );
		
		// 発見済み個数.
		int totalCount = GDUtillity.GetCanCookEggByCookWare( cookWareData.id ).Count;
		int discoverCount = GDUtillity.GetDiscoverEggByCookWare( cookWareData.id ).Count;
		discoverCountLabel.text = discoverCount + "/" + totalCount;
		
		this.gameObject.name = "CookWare" + cookWareData.id;
	}
	
	private void OnClick()
	{
		GameObject popupObj = dictionaryCookWarePopup.OpenByChildAndGetInstance();
		popupObj.GetComponent<PopupDictionaryCookWare> ().Init (cookWareData.id);
	}
}
