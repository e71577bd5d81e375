/*
 * Shows the lunch box object count and its maximum on two cached child labels. Its button opens
 * the manager's popup for buying a higher limit.
 */
using UnityEngine;

/// <summary>
/// ランチボックスのオブジェクト数ラベル
/// </summary>
public class LunchBoxLabelObjectCount : GMonoBehaviour
{
	private UILabel mLabelCount;
	private UILabel mLabelMax;
	
	private UILabel labelCount
	{
		get
		{
			if( mLabelCount == null )
			{
				mLabelCount = transform.FindChild("ButtonIcon/Labels/LabelNum").GetComponent<UILabel>();
			}
			return mLabelCount;
		}
	}
	
	private UILabel labelMax
	{
		get
		{
			if( mLabelMax == null )
			{
				mLabelMax = transform.FindChild("ButtonIcon/Labels/LabelMax").GetComponent<UILabel>();
			}
			return mLabelMax;
		}
	}
	
	/// <summary>
	/// Labelに数値セット
	/// </summary>
	public void SetLabelCount( int count )
	{
		// D3 pads to three digits, so 7 shows as 007, while values above 999 show in full.
		labelCount.text = count.ToString( "D3" );
	}
	
	public void SetMax( int count )
	{
		labelMax.text = count.ToString( "D3" );
	}
	
	public void OnButtonLimitUnLock()
	{
		// The popup opens only when no other popup is open and the left mouse button has been
		// released.
		if( SceneManager.Search().sceneRoot.IsOpenPopup() ) return;
		if( Input.GetMouseButton( 0 ) ) return;
		LunchBoxManager.GetInstance().OpenPopupBuyLunchBoxLimit( false );
	}
}
