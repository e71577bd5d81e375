/*
 * Handles the finish and delete-all buttons. Finishing closes the select panels, records an
 * achievement and creates the share panel under the manager. It fills that panel with a diagnosis
 * of the current foods and a fortune, then sends tracking events. Delete-all opens a confirmation
 * popup, and its yes and no callbacks clear the guard flag.
 */
using UnityEngine;

public class LunchBoxButtonUI : GMonoBehaviour
{
    private LunchBoxManager mLunchBoxManager;
	[SerializeField]
	private LunchBoxDustBox dustBox;

	private LunchBoxManager lunchBoxManager
	{
		get
		{
			if ( mLunchBoxManager == null )
			{
				mLunchBoxManager = LunchBoxManager.GetInstance();
			}
			return mLunchBoxManager;
		}
	}

    public void OnLunchBoxFinish()
    {
		// Both handlers return while the left mouse button is still held, so they act only once it
		// is up.
		if( Input.GetMouseButton( 0 ) ) return;
		if ( globalObject.currentSceneName != "LunchBox" ) return;

		// 押した後はパネルを開けておかない
		lunchBoxManager.SetActiveSelectPanelAll( false );

		// 実績を更新
		globalObject.userAchievement.Add( Constants.eAchievementType.LUNCHBOX_FINISH, 0, false );

		// シェアパネルを生成
		GameObject sharePanel = UnityEngine.Object.Instantiate( Resources.Load( "Scenes/LunchBox/LunchBoxSharePanel" ) ) as GameObject;			
		sharePanel.transform.parent        = this.lunchBoxManager.transform;

		sharePanel.transform.localScale    = Vector3.one;
		sharePanel.transform.localPosition = Vector3.zero;

		// 診断: the box is rated, its id kept for the LOOK_DIAGNOSTICATION achievement, its text shown
		s_diagnostication.Record diagnostication = Diagnostication.Execution( lunchBoxManager.foodObjects );
		// With a null diagnosis, no id is saved and the label keeps its loaded text.
		if ( diagnostication != null )
		{
			globalObject.user.AddDiagosticationId( diagnostication.diagnostication_id );
			globalObject.user.Save( true );
			sharePanel.transform.FindChild( "Diagnostication/Label" ).GetComponent<UILabel>().text = StaticDataLoader.GetDiagnosticationTextById( diagnostication.diagnostication_id );
		}

		// 占い
		sharePanel.GetComponentInChildren<LunchBoxFortuneResult>().Init( new FortuneResult( Divinations.Execution() ) );

		// 特典トラッキング
		TapJoyHelper.TrackEvent("LunchBox", "Finish", string.Empty, string.Empty );
		
		// ログ取得（+SWAT置くだけ）
		GlSwatHelper.SendEventLog("LunchBoxFinish", "120", "0");
    }

	private bool isAllDeleteButtonTrigger = false;

	public void OnLuchBoxAllDelete()
    {
		if( Input.GetMouseButton( 0 ) ) return;

		if( isAllDeleteButtonTrigger ) return;
		// The flag blocks a second popup until Yes or No runs. EventDelegate finds these private
		// callbacks by name, so renaming them stops the popup from calling them.
		isAllDeleteButtonTrigger = true;

		string resPath = "Panels/PopupConfirmAllDeleteFood";
		GameObject popup = Resources.Load<PopupConfirmAllDeleteFood>(resPath).OpenByChildAndGetInstance();
		popup.GetComponent<PopupConfirmAllDeleteFood>().Init(
			new EventDelegate(this, "YesLunchBoxAllDelete"),
			new EventDelegate(this, "NoLunchBoxAllDelete")
			);
	}

	private void YesLunchBoxAllDelete()
    {
		lunchBoxManager.DeleteAllFoodObject();
		isAllDeleteButtonTrigger = false;
	}
	private void NoLunchBoxAllDelete()
	{
		isAllDeleteButtonTrigger = false;
	}

	void Update()
	{
	}
}
