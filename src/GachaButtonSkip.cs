/*
 * Finishes the result animation found among its parent's children, if one exists.
 */
using UnityEngine;

public class GachaButtonSkip : MonoBehaviour
{

	public void OnClick()
	{
		GachaResultAnim anim = transform.parent.GetComponentInChildren<GachaResultAnim>();
		if(anim)
		{
			anim.Finish();
		}
	}
}
