/*
 * Scrolls a line of text across the screen from right to left. Add and Remove keep a
 * duplicate-free list of text ids. SetText joins their texts from StaticDataLoader with full-width
 * spaces and puts the label back at the right edge. Update moves the label left at 280 units per
 * second and wraps it back once it has passed the left edge. Init must run first; it also
 * deactivates the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollText : MonoBehaviour
{
	private Transform mTransformLabelScroll = null;
	private Transform transformLabelText
	{
		get
		{
			if (mTransformLabelScroll == null)
				mTransformLabelScroll = transform.FindChild ("TransformObject/Label");
			return mTransformLabelScroll;
		}
	}

	private UILabel mLabelText = null;
	private UILabel labelText
	{
		get
		{
			if(mLabelText == null)
				mLabelText = transformLabelText.GetComponent<UILabel>();
			return mLabelText;
		}
	}

	// スクロールの速度（１秒あたり
	private float mSpeedPerSecond = 280f;

	private bool isAddedText;
	List<int> mScrollTextIds;
	float mSpeed;

	// スクリーンの横幅
	float mScreenWidth;

	float mScrollLimit;

	// 初期化
	public void Init()
	{
		// スクリーンの横幅を取得
		GameObject screenPanel = GameObject.FindGameObjectWithTag ("ScreenPanel");
		UIRoot root = screenPanel.GetComponent<UIRoot> ();
		// Screen width in UI units is derived from the root's maximum height; 640 × 16/9 gives
		// about 1137.8.
		mScreenWidth = (float)root.maximumHeight * Camera.main.aspect;

		mScrollTextIds = new List<int> ();
		gameObject.SetActive (false);
		isAddedText = false;

		SetText ();
	}

	public void Add(int scrollTextId)
	{
		// 重複を許可しない
		if (mScrollTextIds.Contains (scrollTextId))
			return;

		mScrollTextIds.Add (scrollTextId);
		isAddedText = true;

		// Rebuilding resets the label to the right edge, restarting the scroll.
		SetText ();
	}

	public void Remove(int scrollTextId)
	{
		// When other ids remain, the text is rebuilt and the scroll restarts, even if the id was
		// not present.
		mScrollTextIds.Remove (scrollTextId);

		if (mScrollTextIds.Count == 0) {
			// The label keeps its last text, but Update stops moving it because the list is empty.
			isAddedText = false;
		} else {
			SetText();
		}
	}

	// Update is called once per frame
	void Update () {
		if (mScrollTextIds == null)	// 初期化されていないよ
			return;

		if (mScrollTextIds.Count == 0)	// 指定がないよ
			return;

		// アクティブじゃないよ
		if (!gameObject.activeSelf)
			return;
		
		float moveVector = mSpeedPerSecond * Time.deltaTime;
		
		Vector3 localPos = transformLabelText.localPosition;
		float newPos = localPos.x - moveVector;
		// The label wraps once x drops below -(half the screen + label width); with a 1138 width
		// and a 500 label, that is -1069. It then jumps to x = 569.
		if (newPos < -(mScreenWidth / 2f + labelText.width)) {
			newPos = mScreenWidth / 2f;
		}
		
		transformLabelText.localPosition = new Vector3 (newPos, 0, 0);
	}

	private void SetText()
	{
		if(mScrollTextIds.Count == 0)	// 指定がないよ
			return;

		string str = string.Empty;

		foreach(int scrollTextId in mScrollTextIds)
		{
			str += StaticDataLoader.GetScrollText (scrollTextId);
			str += "　";
		}

		// Full-width spaces pad the ends and separate the entries, giving a gap between repeats.
		labelText.text = "　" + str + "　";
		transformLabelText.localPosition = new Vector3 (mScreenWidth / 2f, 0, 0);
	}

	public bool IsHaveText()
	{
		return isAddedText;
	}
}
