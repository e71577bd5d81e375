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
	}
}
