/*
 * Shows a fortune result's text on the child label named "Label", which is looked up once and
 * cached.
 */
using UnityEngine;

public class LunchBoxFortuneResult : MonoBehaviour
{
	private UILabel mResultLabel;
	
	
	private UILabel resultLabel
	{
		get
		{
			if( mResultLabel == null )
			{
				mResultLabel = transform.FindChild("Label").GetComponent<UILabel>();
			}
			return mResultLabel;
		}
	}
	
	
	public void Init( FortuneResult result )
	{
		resultLabel.text = result.text;
	}
}
