using UnityEngine;

/// <summary>
/// ポップアップ辞典台所にたたずむクッキングウェア.
/// </summary>
public class PopupDictionaryCookWare : GMonoBehaviour {
	//アイコンを並べるUIGrid.
	private UIGrid mGrid;
	private UIGrid grid
	{
		get {
			if ( mGrid == null ) {
				mGrid = transform.FindChild ("TransformObject/Grid").GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(int cookWareId) {
		Object prefab = Resources.Load( "Scenes/Dictionary/ButtonDictionaryEgg" );
		// One button per egg this cookware can make; undiscovered ones show locked.
		foreach( s_egg.Record egg in GDUtillity.GetCanCookEggByCookWare( cookWareId ) ) {
			GameObject button = Instantiate( prefab ) as GameObject;
			button.transform.parent = grid.transform;
			button.GetComponent<ButtonDictionaryEgg>().Init( egg, false );
		}
		grid.Reposition();
	}
}
