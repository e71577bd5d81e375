/*
 * Shows the "IconNew" marker when there is unread information or an unclaimed present that is not
 * a login bonus. Update runs Init once, after Initable is called, the global object is initialized
 * and the information request has succeeded. A click opens the information popup and passes this
 * component to it. ReturnFromInformation reruns the check and allows another click.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeInformation : GMonoBehaviour
{
	bool mIsInit;
	bool mIsInitable;
	GameObject mButtonObj;
	PresentNisetama mPresentNisetama;
	
	public GameObject buttonObj
	{
		get
		{
			if (mButtonObj == null)
			{
				mButtonObj = transform.FindChild("IconNew").gameObject;
			}
			return mButtonObj;
		}
	}
	
	PresentNisetama presentNisetama
	{
		get
		{
			if (mPresentNisetama == null)
			{
				mPresentNisetama = transform.parent.FindChild("PresentNisetama").GetComponent<PresentNisetama>();
			}
			return mPresentNisetama;
		}
	}
	
	
	public void Initable()
	{
		mIsInitable = true;
	}
	
	void Init()
	{
		// The marker starts hidden, so a tutorial, a failed load or nothing unread leaves it off.
		is_click = false;
		buttonObj.SetActive(false);

		//チュートリアル中は表示させない
		if(SceneManager.Search().IsTutorialMode())return;

		//■未読お知らせがあれば表示
		var informations = InformationServer.GetInformationData();

		//お知らせがロード出来ない場合表示しない
		if(informations == null)return;

		// The first info id missing from the user's read list shows the marker and ends the check.
		foreach(var info in informations){
			if(!globalObject.user.checkInfoList.Contains(info.mId)){
				buttonObj.SetActive(true);
				return;
			}
		}
		
		//■ログインボーナス以外の未受け取りプレゼントがあれば表示
		List<PresentServer.Data> presentList = PresentServer.GetPresentList();
		
		//プレゼントがロード出来ない場合表示しない
		if(presentList == null)return;
		
		for (int i = 0; i < presentList.Count; i++) 
		{
			if(!PresentServer.GetLoginPresentIds().Contains(presentList[i].mPresent_id))
			{
				buttonObj.SetActive(true);
				return;
			}
		}

		return;
	}
	
	void Update()
	{
		if (mIsInit)
		{
			return;
		}
		
		if (!mIsInitable)
		{
			return;
		}
		
		if (!globalObject.isInitialized)
		{
			return;
		}
		
		if (InformationServer.IsSuccess())
		{
			Init();
			mIsInit = true;
		}
	}
	
	bool is_click = false;
	public void OnClickOpenPopup()
	{
		// Clicks are ignored while PresentNisetama is in any state other than IDLE or END.
		if (presentNisetama.state != PresentNisetama.eState.IDLE && presentNisetama.state != PresentNisetama.eState.END)
		{
			return;
		}

		// is_click blocks further opens until ReturnFromInformation clears it.
		if (is_click)
		{
			return;
		}
		
		is_click = true;
		
		GameObject popup_obj = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
		popup_obj.GetComponent<PopupOptionInformation>().Init(true, false, this);
		HeaderAccessor.footerObject.SetActive(true);
	}
	
	public void ReturnFromInformation()
	{
		if (InformationServer.IsSuccess())
		{
			Init();
		}
		
		is_click = false;
	}
}
