/*
 * Scrollable popup listing the name and description of each item in a gacha course. Init registers
 * Close with the back-button stack, clones one GachaItemInfo prefab per entry into a grid, and
 * lays the grid out. Closing tells the gacha manager the popup is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGachaItemInfo : PopupController {
    
    //----------------------------------------------------------------
    //開閉関連
    //----------------------------------------------------------------
    public enum eState {
        IDLE,       //!< 待機中
        OPEN_POPUP,  //!< 開くよ
        CLOSE,        //!< もう終りだよ
    };
    /// <summary>
    /// Only IDLE and CLOSE are set in this class. CLOSE makes OnClickBackButton ignore further
    /// taps.
    /// </summary>
    [SerializeField]
    private eState m_eState;
    //----------------
    public eState GetState() {
        return m_eState;
    }
    public void SetNewState(eState new_satate) {
        m_eState = new_satate;
    }
    //----------------------------------------------------------------
	
	GachaManager mGachaManager = null;
	
    public void Init(List<GachaTypes.CourseItemData> infos, GachaManager manager) {
        m_eState = eState.IDLE;
		
		mGachaManager = manager;
		
		
        // Registered first so that both the back key and OnClickBackButton close this popup
        // through the stack.
        BackButtonDispatcher.Add(Close);
        
        GameObject viewPrefab = Resources.Load<GachaItemInfo>("Gacha/GachaItemInfo").gameObject;
        UIGrid grid = transform.FindChild("TransformObject/ScrollView/Grid").GetComponent<UIGrid>();

        Debug.Log("grid" + (grid != null));

        int count = 0;
        foreach (GachaTypes.CourseItemData i in infos) {
            // Each clone is named after the prefab plus its index (0, 1, ...) and reset to zero
            // position and unit scale, so the grid alone decides placement.
            GameObject viewWindow = Instantiate(viewPrefab.gameObject) as GameObject;
            viewWindow.GetComponent<GachaItemInfo>().Init(i.item_name, i.info);
            viewWindow.name = viewPrefab.name + count.ToString();
            Transform transposeView = viewWindow.transform;
            transposeView.parent = grid.transform;
            transposeView.localPosition = Vector3.zero;
            transposeView.localScale = Vector3.one;
            viewWindow.gameObject.SetActive(true);

            count++;
        }
        viewPrefab = null;

        // Laid out once after all entries are added. An empty list leaves an empty grid.
        grid.Reposition();
    }
    /// <summary>
    /// Every close path, the back key included, notifies the manager.
    /// </summary>
    public override void Close() {
        base.Close();
		
		mGachaManager.ClosePopup();
    }
    void OnDestroy() {
    }
    //----------------------------------------------------------------
    //ボタン系
    //----------------------------------------------------------------
    public void OnClickBackButton() {
        // The first tap sets CLOSE and pops Close from the stack. Later taps return at once, so
        // the popup cannot be closed twice.
        if( m_eState == eState.CLOSE ) { return; }
        m_eState = eState.CLOSE;
        BackButtonDispatcher.PopAndExecute();
    }
    //----------------------------------------------------------------
}
