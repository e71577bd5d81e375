/*
 * Idle home state that lets the player drag the kitchen view sideways between a left and a right
 * idle position, and shows cooking status icons while on the right. Init shows only the scroll
 * button pointing to the other side, hides the status icons, and shows the cooking announce if an
 * unlocked cookware is idle. Final disables that button and resets the drag state. On each Step
 * outside tutorial and fever time, ScrollLRStep turns mouse drags into xDiff, a clamped offset
 * passed to the move controller as a fraction of the distance between the two kitchen positions. A
 * release far enough commits a move to the other side; otherwise xDiff springs back to zero, and
 * StateRightStep updates the per-cookware icons.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeStateIdle : HomeStateObjectBase
{
	/// <summary>
	/// A release at or beyond this offset, in home units, commits the move to the other side; a
	/// shorter drag springs back.
	/// </summary>
	private const float DiffScrollMin= 100;
	/// <summary>
	/// Largest drag offset allowed in either direction.
	/// </summary>
	private const float DiffScrollMax= 200;
	/// <summary>
	/// Spring-back speed in home units per second; at 60 fps xDiff moves about 10.7 units per frame
	/// toward 0.
	/// </summary>
	private const float BackSpeed= 640f;
	/// <summary>
	/// IsDiffScroll reports a drag once the absolute value of xDiff exceeds this threshold.
	/// </summary>
	private const float DragDiffThreshold= 3f;
	private const float announce_waite_time = 2.0f;
	[SerializeField] public ScrollButton ScrollButtonLeft;
	[SerializeField] public ScrollButton ScrollButtonRight;
	[SerializeField] public GameObject createCookingAnnounce;
	[SerializeField] public GameObject[] createCookingIcons;
	[SerializeField] public GameObject[] createFinishIcons;
	[SerializeField] public ButtonHighlight[] buttonHighlights;
	[SerializeField] private HomeMoveController moveController;
	[SerializeField] private HomeStateManagement homeManagement;
	[SerializeField] private GameEggTable gameEggTable;
	private bool isDrag;
	/// <summary>
	/// Current horizontal drag offset in home units: kept at or below 0 in IDLE_LEFT and at or
	/// above 0 in IDLE_RIGHT.
	/// </summary>
	private float xDiff;
	private List<CookWareKitchenData> mCookWareKitchenDatas;
	/// <summary>
	/// Time of the last cooking-announce refresh, compared with server time in StateRightStep.
	/// </summary>
	private System.DateTime mCookingAnnounce;
	/// <summary>
	/// Seconds without key or touch input while in IDLE_RIGHT; any input resets it to zero.
	/// </summary>
	private float announce_time;
	/// <summary>
	/// Previous pointer position in home coordinates, used to compute each frame's drag delta.
	/// </summary>
	private Vector3 lastTapPosition= new Vector3();
   
	public List<CookWareKitchenData> cookWareKitchenDatas {
		get {
			if (mCookWareKitchenDatas == null) {
				// Taken from globalObject.userItems on first access and cached afterwards.
				mCookWareKitchenDatas = globalObject.userItems.cookWareDatas;
			}
			return mCookWareKitchenDatas;
		}
	}
	[SerializeField] private GameObject objectDictionary;
	[SerializeField] private GameObject objectLunchBox;
	[SerializeField] private GameObject objectGoldEgg;
  
	public override void Init()
	{
		base.Init();
		
		ScrollButtonLeft.Disable();
		ScrollButtonLeft.gameObject.SetActive(false);
		ScrollButtonRight.Disable();
		ScrollButtonRight.gameObject.SetActive( false);

		// In the tutorial no scroll button is shown and the screenshot button is hidden.
		if (!HomeStateManagement.GetHomeStateManagement().IsTutorial()) {
			// ボタンを表示
			if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT) {
				// IDLE_LEFT hides the screenshot button and shows only the right scroll button;
				// IDLE_RIGHT does the reverse.
				moveController.SetActiveScreenShotButton( false);
				ScrollButtonRight.gameObject.SetActive( true);
				ScrollButtonRight.Enable();
			}

			if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT) {
				moveController.SetActiveScreenShotButton( true);
				ScrollButtonLeft.gameObject.SetActive( true);
				ScrollButtonLeft.Enable();
			}

			// 料理終了アイコン/作業中アイコンを非表示に
			foreach(GameObject obj in createFinishIcons)obj.SetActive(false);
			foreach(GameObject obj in createCookingIcons)obj.SetActive(false);
			// Starts the one-minute announce timer from the current server time.
			mCookingAnnounce = UserServer.GetNowDataTime();
			foreach(CookWareKitchenData data in cookWareKitchenDatas) {
				// One cookware with unlocked recipes and no cooking in progress is enough to show
				// the announce, hence the break.
				if(data.unlock_recipe_ids.Count>0 && data.cooking_state == HomeStateCooking.eCOOKING_STATE.NONE){
					createCookingAnnounce.SetActive(true);
					break;
				}
			}
		} else {
			moveController.SetActiveScreenShotButton( false);
		}
		xDiff = 0.0f;
		isDrag = false;
	}
	
	public override void Step()
	{
		// Scrolling, icon updates and Escape handling are all skipped during the tutorial or fever
		// time.
		if (!HomeStateManagement.GetHomeStateManagement().IsTutorial() && !GDUtillity.IsNowFeverTime()) {
			// 通常スクロール
			ScrollLRStep();

			// 右サイドの機能のステップ処理
			StateRightStep();

			// ESCキー
			if( Input.GetKeyUp( KeyCode.Escape))
			{
				if(!SceneManager.Search().sceneRoot.IsOpenPopup()){
					// The quit popup opens only when no popup is open and no back-button handler
					// is registered.
					if (BackButtonDispatcher.Count() == 0) {
						GameObject popup = Resources.Load<PopupQuit>("Panels/PopupQuit").OpenByChildAndGetInstance();
						popup.GetComponent<PopupQuit>().Init();
					}
				}
			}
		}
	}
	
	public override void Final()
	{
		if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT ) {
			ScrollButtonRight.Disable();
		}
		if (m_homeStateManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT ) {
			ScrollButtonLeft.Disable();
		}

		xDiff = 0.0f;
		isDrag = false;
	}
	
	private Vector3 ScreenToHomePoint( Vector3 pos)
	{
		// The point is converted to world space and then divided by the object's lossy scale, so
		// drag deltas come out in the home object's unscaled units.
		Vector3 homePoint = Camera.main.ScreenToWorldPoint(pos);
		homePoint.x /= this.transform.lossyScale.x;
		homePoint.y /= this.transform.lossyScale.y;
		homePoint.z /= this.transform.lossyScale.z;
		return homePoint;
	}

	public bool IsDiffScroll(){
		return (System.Math.Abs(xDiff) > DragDiffThreshold);
	}

	private void StateRightStep()
	{
		// Does nothing outside IDLE_RIGHT.
		if( m_homeStateManagement.GetCurrentState() != eHOME_STATE.IDLE_RIGHT) {
			return;
		}
		if (!Input.anyKey && Input.touchCount <= 0) {
			announce_time += Time.deltaTime;
		} else {
			announce_time = 0.0f;
		}
		foreach (CookWareKitchenData cookWareKitchenData in cookWareKitchenDatas) {
			// Once a minute has passed, the timestamp resets. If the cookware being iterated is
			// idle or selecting, the announce is toggled off and on to replay it, and that
			// cookware's icons are left untouched this frame.
			System.TimeSpan n = UserServer.GetNowDataTime() - mCookingAnnounce;
			if (n.TotalMinutes >= 1.0) {
				mCookingAnnounce = UserServer.GetNowDataTime();
				if (cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.NONE || 
				    cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA) {
					createCookingAnnounce.SetActive(false);
					createCookingAnnounce.SetActive(true);
					continue;
				}
			}
			// Icons are matched to cookware by list index, so both icon arrays need at least as
			// many entries as cookWareKitchenDatas.
			GameObject createCookingIcon = createCookingIcons [cookWareKitchenDatas.IndexOf (cookWareKitchenData)];
			GameObject createFinishIcon = createFinishIcons [cookWareKitchenDatas.IndexOf (cookWareKitchenData)];
			// Idle, selecting, discovery-popup and server states show neither icon; a finished
			// cooking time shows the finish icon; any other state shows the cooking icon.
			if (cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.NONE || 
			    cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA ||
			    cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER ||
			    cookWareKitchenData.cooking_state == HomeStateCooking.eCOOKING_STATE.COOKING_SERVER) {
				createCookingIcon.SetActive (false);
				createFinishIcon.SetActive (false);
			} else if (GDUtillity.IsFinshCooking (UserServer.GetNowDataTime (), cookWareKitchenData.finishProcessingTime)) {
				createCookingIcon.SetActive (false);
				createFinishIcon.SetActive (true);
			} else {
				createCookingIcon.SetActive (true);
				createFinishIcon.SetActive (false);
			}
		}
	}

	// 通常のスクロールのステップ処理
	private void ScrollLRStep()
	{
		// While the egg table is being tapped or input is blocked, the drag is cancelled and
		// nothing moves.
		if ( gameEggTable.IsTapping()
			 || globalObject.blinderPanel.inputStealer.activeSelf) {
			isDrag = false;
			return;
		}
		eHOME_STATE currentState = homeManagement.GetCurrentState();
		
		// Distance between the two kitchen positions; dividing xDiff by it gives the fraction of a
		// full move passed to MoveDiff.
		float moveDiffWidth = ConstantsMoveLRTransforms.LEFT_IDLE_KITCHEN_POS.x - ConstantsMoveLRTransforms.RIGHT_IDLE_KITCHEN_POS.x;
		// Dragging only happens while the move controller is idle.
		if (moveController.state != HomeMoveController.eState.IDLE) {
			return;
		}
		// This runs before the button-down check, so the press frame itself adds no delta when no
		// drag is active.
		if (isDrag && Input.GetMouseButton(0)) {
			Vector3 tapPosition = ScreenToHomePoint( Input.mousePosition);
			Vector3 pointDistance =  tapPosition - lastTapPosition;
			lastTapPosition = tapPosition;
			xDiff += pointDistance.x;
			if( currentState == eHOME_STATE.IDLE_LEFT) {
				// In IDLE_LEFT only leftward drags count, giving xDiff a range of -200 to 0;
				// IDLE_RIGHT allows 0 to 200.
				xDiff = Mathf.Clamp(xDiff, -DiffScrollMax, 0.0f);
			} else if( currentState == eHOME_STATE.IDLE_RIGHT) {
				xDiff = Mathf.Clamp(xDiff, 0.0f, DiffScrollMax);
			}
			moveController.MoveDiff( xDiff/moveDiffWidth);
		}
		
		// タップした瞬間
		if( Input.GetMouseButtonDown(0) ){
			lastTapPosition = ScreenToHomePoint( Input.mousePosition);
			isDrag = true;
		}
		
		// タップを離した
		if( Input.GetMouseButtonUp(0) ){
			isDrag = false;
			// Example: in IDLE_LEFT a release at xDiff -150 passes IsRightMoveLimitCheck (-200 ≤
			// -150 ≤ -100), so MoveRight receives 150/moveDiffWidth. A release at -60 starts no
			// move, and the spring-back below takes over.
			if(homeManagement.GetCurrentState() == eHOME_STATE.IDLE_LEFT &&
			   IsRightMoveLimitCheck()) {
				moveController.MoveRight(-xDiff/moveDiffWidth);
			} else if (homeManagement.GetCurrentState() == eHOME_STATE.IDLE_RIGHT &&
			           IsLeftMoveLimitCheck()){
				moveController.MoveLeft(xDiff/moveDiffWidth);
			} 
			
		}
		// An open popup ends the drag, so the view springs back.
		if(SceneManager.Search().sceneRoot.IsOpenPopup()) {
			isDrag = false;
		}
	
		if (!isDrag) {
			float diffAbsolute = Mathf.Abs(xDiff);
			if( IsReturnMoveLimitCheck()){
				// diffPlus is -1 or +1, the opposite of xDiff's sign. The step is capped so xDiff
				// lands on 0 instead of overshooting: with xDiff 5 and deltaTime 0.016 the step is
				// -10.24, so xDiff becomes 0.
				float diffPlus = (xDiff/diffAbsolute)*-1;
				float positive = diffPlus*Time.deltaTime*BackSpeed;
				if( Mathf.Abs(positive) > diffAbsolute) {
					xDiff = 0.0f;
				}  else {
					xDiff = xDiff + positive;
				}
				moveController.MoveDiff(xDiff/moveDiffWidth);
			}
		}
		
	}

	/// <summary>
	/// True when xDiff is from 100 to 200, a release far enough to leave IDLE_RIGHT.
	/// </summary>
	private bool IsLeftMoveLimitCheck()
	{
		if( DiffScrollMin <=xDiff && xDiff  <= DiffScrollMax) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirror check for IDLE_LEFT: true when xDiff is from -200 to -100.
	/// </summary>
	private bool  IsRightMoveLimitCheck()
	{
		if( -DiffScrollMax <=xDiff && xDiff  <= -DiffScrollMin) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the absolute offset is above 0 and below 100, the range that springs back; 0 means
	/// the view is at rest.
	/// </summary>
	private bool IsReturnMoveLimitCheck()
	{
		float diffAbsolute = Mathf.Abs(xDiff);
		if( DiffScrollMin > diffAbsolute && 
		    diffAbsolute > 0f) {
			return true;
		}
		return false;
	}
}
