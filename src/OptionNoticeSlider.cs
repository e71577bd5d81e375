using System. Collections;
using UnityEngine;

/// <summary>
/// The Options screen's notification switch: a slider that snaps to on or off when released and
/// saves the flag in the user's profile.
/// </summary>
public class OptionNoticeSlider : GMonoBehaviour
{
	const float MAX = 1.0f;
	const float MIN = 0.0f;
	/// <summary>
	/// With MAX 1 and MIN 0 this is 0.5, the midpoint where the thumb snaps one way or the other.
	/// </summary>
	const float DIVISION = ( MAX + MIN ) * 0.5f;

	UISlider mSlider = null;
	UISlider slider { get { if( mSlider == null ) { mSlider = transform.parent.GetComponent<UISlider>(); } return mSlider; } }

	/// <summary>
	/// The flag is committed only on release, so dragging the thumb changes nothing until the
	/// finger lifts.
	/// </summary>
	void OnPress( bool isDown ) { if( isDown == false ) { SetNoticeFlag(); } }

	public void SaveUserData()
	{
		globalObject.user.Save( false, false );
	}

	//------------------------------------------------------------

	void Awake()
	{
		// The slider starts at an end stop, MAX (1) for on and MIN (0) for off, so the snap rule
		// in SetNoticeFlag always meets a clean value.
		slider.value = ( globalObject.user.isEnableNotice == true ) ? MAX : MIN;
	}

	void SetNoticeFlag()
	{
		// スライダーバーが中点以下なら.
		float endVal = MAX;
		// A value of exactly 0.5 counts as off, because the test uses <=.
		if( slider.value <= DIVISION ) { endVal = MIN; }

		// スライダーの位置を補正.
		slider.value = endVal; 

		// つまみ位置に合わせて、フラグをON・OFF.
		globalObject.user.isEnableNotice = ( slider.value == MAX );
		SaveUserData();
	}
}
