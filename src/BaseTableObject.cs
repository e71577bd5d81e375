/*
 * Moves the object under a new parent while keeping its old local position and scale numbers.
 */
using UnityEngine;

public class BaseTableObject : GMonoBehaviour
{
	public virtual void Init(Transform parent, int roomIndex)
	{
		Vector3 pos = transform.localPosition;
		Vector3 scale = transform.localScale;
		// Reparenting keeps world placement, which changes the local values, so the saved ones are
		// written back.
		transform.parent = parent;
		transform.localPosition = pos;
		transform.localScale = scale;
	}
}
