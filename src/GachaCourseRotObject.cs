/*
 * Holds one course entry on the rotating carousel. The entry sits under a rotating parent at a
 * fixed angle offset, and its sprite, which has a separate parent, follows the x and y of the
 * Locater child. SetRotateZ applies the shared carousel angle plus this offset. CompareByPositionZ
 * and SetDepth let the owner set the sprite's draw order from the Locater's z.
 */
using UnityEngine;

public class GachaCourseRotObject : MonoBehaviour
{
	private Transform mLocater = null;
	private Transform mLocalTransform = null;
	private Transform mPonObject = null; 
	private UISprite mPonSprite = null;
	private float mOffsetRotateZ;

	private GachaTypes.GachaCourseInfo mCourseInfo;

	private Transform locater
	{
		get
		{
			if(mLocater == null)
			{
				mLocater = transform.FindChild("Locater");
			}
			return mLocater;
		}
	}

	private Transform localTransform
	{
		get
		{
			if(mLocalTransform == null)
			{
				mLocalTransform = transform;
			}
			return mLocalTransform;
		}
	}

	/// <summary>
	/// Sorts by descending Locater world z, so an entry at z 5 comes before one at z 2, and equal z
	/// returns 0.
	/// </summary>
	public static int CompareByPositionZ(GachaCourseRotObject a, GachaCourseRotObject b)
	{
		if(a.locater.position.z < b.locater.position.z)
			return 1;
		if(a.locater.position.z > b.locater.position.z)
			return -1;
		return 0;
	}


	/// <summary>
	/// Must run before SetRotateZ or SetDepth, because both use the pon object, the sprite and the
	/// offset set here.
	/// </summary>
	public void Init(GachaTypes.GachaCourseInfo info, Transform ponObject, float offsetRotateZ, Transform parent, Transform ponObjectParent)
	{
		mPonObject = ponObject;
		mOffsetRotateZ = offsetRotateZ;
		localTransform.parent = parent;
		localTransform.localPosition = Vector3.zero;
		localTransform.localScale = Vector3.one;

		ponObject.parent = ponObjectParent;
		ponObject.localPosition = Vector3.zero;
		ponObject.localScale = Vector3.one;

		mPonSprite = ponObject.GetComponentInChildren<UISprite>();
		mCourseInfo = info; 
		// Places the sprite at the offset angle right away, before any carousel rotation.
		SetRotateZ(0);
	}

	public void SetRotateZ(float rotateZ)
	{
		// Keeps the existing x and y angles and replaces z: an offset of 120 with a rotate of 30
		// gives z 150.
		Vector3 eulerAngle = localTransform.localRotation.eulerAngles;
		localTransform.eulerAngles = new Vector3(eulerAngle.x, eulerAngle.y, rotateZ+mOffsetRotateZ);
		// The sprite lives under a separate parent and copies the locater's x and y; the Vector2 sets
		// its z to 0.
		mPonObject.position = new Vector2(locater.position.x, locater.position.y);
	}

	public void SetDepth(int depth)
	{
		mPonSprite.depth = depth;
	}


	public GachaTypes.GachaCourseInfo GetCourseInfo()
	{
		return mCourseInfo;
	}
}
