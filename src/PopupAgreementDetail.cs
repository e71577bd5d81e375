/*
 * A paged popup that shows the agreement or privacy text from static data. Record 0 is the title
 * and each later record is one page. Init registers Close with the back-button dispatcher and
 * turns its temporary flag on, keeping the old value so that Close can restore it and set the
 * parent popup to idle. The left and right handlers step between pages 1 and maxPage.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupAgreementDetail : PopupController {
	/// <summary>
	/// Holds the dispatcher flag as it was before Init, so Close can put it back.
	/// </summary>
	bool bBackKeyEnable;
	public enum eAgreementCategory{
		AGREEMENT,
		PRIVACY
	};
	
	private Transform mTransformSelf = null;
	Transform transformSelf{
		get{
			if(mTransformSelf==null)
				mTransformSelf = transform;
			return mTransformSelf;
		}
	}
	
	/// <summary>
	/// This is an index into mTexts. It starts at 1 because index 0 holds the title.
	/// </summary>
	private int currPage;
	private int maxPage;
	
	private UILabel mLabelTitle = null;
	UILabel labelTitle{
		get{
			if (mLabelTitle == null)
				mLabelTitle = transformSelf.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
			return mLabelTitle;
		}
	}
	
	private UILabel mAgreement = null;
	UILabel agreement{
		get{
			if (mAgreement == null)
				mAgreement = transformSelf.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();
			return mAgreement;
		}
	}
	
	private UIScrollView mScrollview = null;
	UIScrollView scrollview{
		get{
			if(mScrollview == null)
				mScrollview = transformSelf.FindChild("TransformObject/ScrollPanel").GetComponent<UIScrollView>();
			return mScrollview;
		}
	}
	private UILabel mLabelPage = null;
	UILabel labelPage{
		get{
			if (mLabelPage == null)
				mLabelPage = transformSelf.FindChild("TransformObject/page/Label/Curr").GetComponent<UILabel>();
			return mLabelPage;
		}
	}
	private UILabel mLabelPageMax = null;
	UILabel labelPageMax{
		get{
			if (mLabelPageMax == null)
				mLabelPageMax = transformSelf.FindChild("TransformObject/page/Label/Max").GetComponent<UILabel>();
			return mLabelPageMax;
		}
	}
	private GameObject mButtonClose = null;
	GameObject buttonClose{
		get{
			if(mButtonClose == null)
				mButtonClose = transformSelf.FindChild("TransformObject/ButtonRoot/Close").gameObject;
			return mButtonClose;
		}
	}

	PopupAgreement mParent = null;
		
	List<string> mTexts;
	/// <summary>
	/// The chosen table must have at least two records, one title and one page.
	/// </summary>
	public void Init(eAgreementCategory category, PopupAgreement parent) {
		bBackKeyEnable = BackButtonDispatcher.bTempoTemporarilyEffective;
		mParent = parent;
		BackButtonDispatcher.Add(this.Close,false);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
		
		mTexts = new List<string>();
		switch(category){
		case eAgreementCategory.AGREEMENT:
			foreach(s_agreement.Record record in StaticDataLoader.s_Agreement.records){
				mTexts.Add(record.Text);
			}
			break;
		case eAgreementCategory.PRIVACY:
			foreach(s_privacy_text.Record record in StaticDataLoader.s_Privacy.records){
				mTexts.Add(record.Text);
			}
			break;
		}
		
		labelTitle.text = mTexts[0];
		agreement.text = mTexts[1];
		currPage = 1;
		// The page count leaves out the title: 4 records give pages 1 to 3.
		maxPage = (mTexts.Count-1);
		if (maxPage <= 1) {
			transformSelf.FindChild("TransformObject/page").gameObject.SetActive(false);
		} else {
			transformSelf.FindChild("TransformObject/page").gameObject.SetActive(true);
			// "D2" pads the number to two digits, so page 3 shows as "03".
			labelPage.text = "" + currPage.ToString("D2");
			labelPageMax.text = "" + maxPage.ToString("D2");
		}
	}
	public void OnClickClose(){
		// Runs the newest dispatcher entry, which is this popup's Close if it was the last one
		// added.
		BackButtonDispatcher.PopAndExecute();
	}
	public override void Close(){
		BackButtonDispatcher.bTempoTemporarilyEffective = bBackKeyEnable;
		mParent.SetStateIdle();
		base.Close();
	}	
	public void OnClickLeft(){
		// Stops at page 1, so the title at index 0 never appears as body text.
		if(currPage <= 1)	return;
		currPage--;
		agreement.text = mTexts[currPage];
		labelPage.text = "" + currPage.ToString("D2");
		// Each page change also resets the scroll position, so the new page starts from its top.
		scrollview.ResetPosition();
	}
	public void OnClickRight(){
		if(currPage >= maxPage)	return;
		currPage++;
		agreement.text = mTexts[currPage];
		labelPage.text = "" + currPage.ToString("D2");
		scrollview.ResetPosition();
	}
	private void OnDestroy() {
		mTexts.Clear();	mTexts = null;
		labelTitle.text = null;
		agreement.text = null;
		Destroy(labelTitle);
		Destroy(agreement);
	}
	public override void DestroySelf () {
		base.DestroySelf ();
	}
}
