using UnityEngine;

public class DictionaryCookWares : MonoBehaviour 
{
	private UIGrid mGrid;
	
	private UIGrid grid {
		get {
			if( mGrid == null ) {
				mGrid = this.transform.FindChild( "Grid" ).GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}
	
	// Nothing else starts this list: it builds itself when first shown.
	void Start()
	{
		Init();
	}
	
	public void Init()
	{
		CreateCookWareButton();
	}
	
	public void ResetPosition()
	{
		this.GetComponent<UIScrollView>().ResetPosition();
	}
	
	private void CreateCookWareButton()
	{
		// 子供を削除.
		DestroyGridChildren();
		
		Object prefab = Resources.Load( "Scenes/Dictionary/ButtonDictionaryCookWare" );
		
		// Tool data is loaded per language folder, so each localized folder needs its own CookWare
		// assets.
		Object[] loadedObjects = Resources.LoadAll ( I2.Loc.LocalizationManager.CurrentLanguageCode + "/CookWare" );
		
		for( int i = 0; i < loadedObjects.Length; ) {
			GameObject go = (GameObject)Instantiate( prefab );
			go.transform.parent = grid.transform;
			// The index advances inside the subscript; moving i++ would skip or repeat entries.
			go.GetComponent<ButtonDictionaryCookWare>().Init( (CookWareData)loadedObjects[ i++ ] );
		}
		
		// Destroy is deferred to frame end, so old children are detached first and left out of this layout.
		grid.Reposition();
	}
	
	private void DestroyGridChildren()
	{
		for( int i = grid.transform.childCount - 1; i >= 0; i-- ) {
			Transform child = grid.transform.GetChild( i );
			child.parent = null;
			Destroy( child.gameObject );
		}
	}
}
