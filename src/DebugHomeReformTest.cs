/*
 * A debug picker that collects the distinct reform object ids. The left and right buttons step
 * through them and wrap around at both ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugHomeReformTest : GMonoBehaviour 
{
	UILabel labelReformId;

	List<int> mReformIdList;
	int mCurrIndex;

	public void Start()
	{
		mReformIdList = new List<int>();
		foreach( var record in StaticDataLoader.s_ReformObjects.records )
		{
			// Several records can share an id; only the first one is kept, in table order.
			if( mReformIdList.Contains( record.id ) ) continue;
			mReformIdList.Add( record.id );
		}

		labelReformId = transform.FindChild("LabelReformID").GetComponent<UILabel>();

		// With no ids, a placeholder text is shown and both arrow handlers return early.
		if( mReformIdList.Count <= 0 ) labelReformId.text = "ないよ";
		else
		{
			mCurrIndex = 0;
			labelReformId.text = mReformIdList[mCurrIndex].ToString();
		}

	}
	
	public void OnClickLeft()
	{
		if( mReformIdList.Count <= 0 ) return;
		mCurrIndex--;
		// Wraps around: with three ids, stepping left from index 0 lands on index 2.
		if( mCurrIndex < 0 ) mCurrIndex = mReformIdList.Count - 1;
		labelReformId.text = mReformIdList[mCurrIndex].ToString();
	}
	
	public void OnClickRight()
	{
		if( mReformIdList.Count <= 0 ) return;
		mCurrIndex++;
		if( mCurrIndex >= mReformIdList.Count ) mCurrIndex = 0;
		labelReformId.text = mReformIdList[mCurrIndex].ToString();
	}

	public void OnClickSubmit()
	{
		Destroy( gameObject );

	}
	
	public void OnClickCancel()
	{
	
		Destroy( gameObject );
	}


}
