/*
 * Turns a single-finger swipe on the cooking panel into a press of one of the four CookingArrow
 * children. Only one finger is tracked at a time; its start point is converted to panel units when
 * it touches down. On release, a move that is large enough is classed as horizontal or vertical by
 * its larger axis. Tracking is dropped whenever the input stealer is active or the finger
 * disappears.
 */
using UnityEngine;

/// <summary>
/// 料理のしたごしらえ画面内で、指で滑らせたとき
/// 画面を移動させるという処理をします。
/// </summary>
public class CookingScrollPanel : GMonoBehaviour
{
	//	タッチとドラッグをスクロールへの変換に使用
	float xLastTap;
	float yLastTap;

	//	スクロール画面を制御する座標範囲を宣言
	[SerializeField]
	float pageMoveLimit = 50;

	//--------------------------------------------------------------------------
	// 変数
	//--------------------------------------------------------------------------

	/// <summary>
	/// スクロールの挙動を管理するFingerのIDです。
	/// 複数指が間に入るのを防ぐ目的があります。
	/// </summary>
	int mDragFingerId = -1;



	// Update is called once per frame
	void Update ()
	{
		// While the input stealer is active, any tracked finger is forgotten, so a swipe that
		// began before the lock cannot fire afterwards.
		if( globalObject.blinderPanel.inputStealer.activeSelf ) {
			mDragFingerId = -1;
			return;
		}

		// If the tracked finger is gone or its touch was cancelled, it is released so that a new
		// touch can be tracked.
		if(mDragFingerId != -1 && (!InputWrapper.IsFinger(mDragFingerId) || InputWrapper.GetFingerPhase(mDragFingerId) == TouchPhase.Canceled)) {
			mDragFingerId = -1;
		}

		//	タッチ毎に位置を記録
		for(int i=0;i<InputWrapper.touchCount;i++){
			if(InputWrapper.GetTouchPhase(i) == TouchPhase.Began){
				// Only the first touch that begins is tracked, and later fingers are ignored until
				// it is released.
				if(mDragFingerId != -1) continue;
		
				mDragFingerId	=	InputWrapper.GetFingerId (i);
				xLastTap	=	ScreenToScrollPanel (InputWrapper.GetTouchPosition (i)).x;
				yLastTap	=	ScreenToScrollPanel (InputWrapper.GetTouchPosition (i)).y;
			}
		}

		//	管理しているFingerが離されたら、スワイプとして判定する
		if(mDragFingerId != -1 && InputWrapper.IsFinger(mDragFingerId) && InputWrapper.GetFingerPhase(mDragFingerId) == TouchPhase.Ended)
		{
			float xFromStart = ScreenToScrollPanel(InputWrapper.GetFingerPosition(mDragFingerId)).x - xLastTap;
			float yFromStart = ScreenToScrollPanel(InputWrapper.GetFingerPosition(mDragFingerId)).y - yLastTap;

			mDragFingerId	=	-1;	// もう使用しないので、初期化する

			//	移動量が設定した制定量以下の場合はスワイプと認めない
			if(pageMoveLimit > Mathf.Abs(xFromStart) && pageMoveLimit > Mathf.Abs(yFromStart)){
					return;
			}

			//	x軸方向の距離の絶対値が大きい場合は左右のスワイプと判定
			if(Mathf.Abs(xFromStart) > Mathf.Abs(yFromStart)){
				// A rightward drag presses the left arrow and a leftward drag presses the right
				// arrow, so the content follows the finger.
				if(xFromStart > 0){
					transform.FindChild("Arrow_L").GetComponent<CookingArrow>().OnClick_Arrow();
				}
				else{
					transform.FindChild("Arrow_R").GetComponent<CookingArrow>().OnClick_Arrow();
				}
			}
				// y軸方向の距離の絶対値が大きい場合は上下のスワイプと判定
			else{
				// An upward drag (positive y) presses the bottom arrow, and a downward drag
				// presses the top arrow.
				if(yFromStart > 0){
					transform.FindChild("Arrow_B").GetComponent<CookingArrow>().OnClick_Arrow();
				}
				else{
					transform.FindChild("Arrow_T").GetComponent<CookingArrow>().OnClick_Arrow();
				}
			}
		}
	}

	//	タッチ座標をカメラ依存のスクロールパネル座標系に変換する関数
	Vector3 ScreenToScrollPanel(Vector3 pos)
	{
		Vector3 scrollVec = Camera.main.ScreenToWorldPoint(pos);
		// Dividing by lossyScale turns world coordinates into the panel's own units, so
		// pageMoveLimit is measured at the panel's scale.
		scrollVec.x /= transform.lossyScale.x;
		scrollVec.y /= transform.lossyScale.y;
		scrollVec.z /= transform.lossyScale.z;
		return scrollVec;
	}
}
