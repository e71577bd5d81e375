/*
 * Home-screen button that acts only in the IDLE_LEFT state and only when no scroll difference is
 * reported. It then plays a push animation and a sound, reserves its serialized target state and
 * zooms toward that state. Press and drag-out only switch animations.
 */
using UnityEngine;

public class ButtonCookWare : GMonoBehaviour
{
	/// <summary>
	/// 選択すると遷移するシーン
	/// </summary>
	[SerializeField]
	eHOME_STATE jumpScene;
	
	[SerializeField]
	HomeStateManagement stateManagement;

	Animator mAnimator;
	Animator animator
	{
		get
		{
			if (mAnimator == null) mAnimator = gameObject.GetComponent<Animator>();
			return mAnimator;
		}
	}

	HomeStateIdle mStateIdle;
	HomeStateIdle stateIdle
	{
		get {
			if( mStateIdle == null ) {
				// Found once through the state manager's IDLE_LEFT object and then cached.
				mStateIdle = stateManagement.GetStateObject(eHOME_STATE.IDLE_LEFT).GetComponent<HomeStateIdle>();
			}
			return mStateIdle;
		}
	}

	public void OnPress()
	{
		animator.Play("ButtonPress");
	}

	[SerializeField]
	HomeMoveController zoomController;

	void OnDragOut()
	{
		animator.Play("Idle");
	}

	public void OnClick()
	{
		// Clicks in any other state are ignored.
		if( stateManagement.GetCurrentState() != eHOME_STATE.IDLE_LEFT ) {
			return;
		}
		
		// Also ignored while IsDiffScroll returns true, so no zoom starts mid-scroll.
		if( stateIdle.IsDiffScroll() ) {
			return;
		}
		
		animator.Play("ButtonPush");
		globalObject.soundManager.PlaySE( SoundManager.eSEName.ok.ToString(), false, false );

		// ステートの変更を予約する
		stateManagement.ReserveNextState(jumpScene);
		
		// ズームをかける
		zoomController.ZoomUp(jumpScene);
	}
}
