/*
 * Arranges the gacha courses on a carousel and animates switching between them. Init creates one
 * rotating entry per course, spaced evenly around 360 degrees. SetTarget picks an angle one step
 * left or right. The caller then calls Switch each frame until it returns true; Switch
 * interpolates the angle and, at the end, takes the current course from the last entry after
 * sorting. Each rotation sorts the entries again by z and gives sprite depths from 2 upward.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaCourseSelect : MonoBehaviour
{
	public enum eSwitchDirecttion
	{
		LEFT,
		RIGHT,
	}

	private List<GachaCourseRotObject> mGachaLocateRotObject = new List<GachaCourseRotObject>();
	private List<GachaTypes.GachaCourseInfo> mGachaCourseInfos;
	private GachaTypes.GachaCourseInfo mCurrentCourseInfo = null;
	private float mCurrentRotate;
	private float mTargetRotate;
	private float mUnitRotate;
	private float mTargetTime;
	private float mCurrentTime;

	public void Init(List<GachaTypes.GachaCourseInfo> courseInfos)
	{
		// Null or empty input leaves no current course and creates no entries.
		mCurrentCourseInfo = null;
		mGachaCourseInfos = null;
		if(courseInfos == null)
			return;
		if(courseInfos.Count <= 0)
			return;
		mGachaCourseInfos = courseInfos;
		mCurrentCourseInfo = mGachaCourseInfos[0];

		Transform spriteParent = transform.FindChild("CourseSprites");
		Transform rotateParent = transform.FindChild("CourseRotateObjects");
		GachaCourseRotObject gachaLocaterObj = null;
		Transform sprite = null;

		int offsetIndex = 0;
		// With 4 courses the step is 90 degrees, so the entries get offsets 0, 90, 180 and 270.
		mUnitRotate = 360f / courseInfos.Count;
		mCurrentRotate = 0;
		foreach(GachaTypes.GachaCourseInfo info in courseInfos)
		{
			if(gachaLocaterObj == null)
				gachaLocaterObj  = Resources.Load<GachaCourseRotObject>("Gacha/GachaCourseRotObject");
			sprite = ABLoader.Load<Transform>("Event/gachaentry", info.prefab_name);
			GachaCourseRotObject instance = Instantiate(gachaLocaterObj) as GachaCourseRotObject;
			Transform spriteInstance = Instantiate(sprite) as Transform;
			instance.Init(info, spriteInstance, offsetIndex*mUnitRotate, rotateParent, spriteParent); 
			mGachaLocateRotObject.Add(instance);
			offsetIndex += 1;
			sprite = null;
		}

		SetDepth(2);
	}

	public GachaTypes.GachaCourseInfo GetCurrentCourse()
	{
		return mCurrentCourseInfo;
	}

	private void SetDepth(int startDepth)
	{
		// After the sort by descending z, each entry gets a depth one higher than the one before,
		// so the entry with the lowest z gets the highest depth.
		mGachaLocateRotObject.Sort(GachaCourseRotObject.CompareByPositionZ);
		foreach(GachaCourseRotObject obj in mGachaLocateRotObject)
		{
			obj.SetDepth(startDepth);
			startDepth += 1;
		}
	}

	public void SetRotate(float rotate)
	{
		foreach(GachaCourseRotObject obj in mGachaLocateRotObject)
		{
			obj.SetRotateZ(rotate);
		}
		mGachaLocateRotObject.Sort(GachaCourseRotObject.CompareByPositionZ);
		SetDepth(2);
	}

	public void SetTarget(eSwitchDirecttion direction, float targetTime)
	{
		mTargetTime = targetTime;
		mCurrentTime = 0;
		switch(direction)
		{
			case eSwitchDirecttion.LEFT:
				// The target is one step from the current angle and is not wrapped to 360, so the
				// angle keeps growing or shrinking over switches.
				mTargetRotate = mCurrentRotate + mUnitRotate;
				break;
			case eSwitchDirecttion.RIGHT:
				mTargetRotate = mCurrentRotate - mUnitRotate;
				break;
		}
	}

	public bool Switch()
	{
		// When time is up, the exact target is applied, and the last entry after the sort, the one
		// with the lowest z, becomes the current course.
		if(mCurrentTime >= mTargetTime)
		{
			mCurrentRotate = mTargetRotate;
			SetRotate(mCurrentRotate);
			mCurrentCourseInfo = mGachaLocateRotObject[mGachaLocateRotObject.Count -1].GetCourseInfo();
			return true;
		}
		// The angle is a linear blend: going from 0 to 90 over 0.5 s gives 45 at 0.25 s. Time
		// advances after the angle is set, so the first call shows the starting angle.
		float rate = mCurrentTime / mTargetTime;
		SetRotate(mCurrentRotate + (mTargetRotate - mCurrentRotate) * rate);
		mCurrentTime += Time.deltaTime;
		return false;
	}
}
