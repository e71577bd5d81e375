/*
 * Shows a login-bonus egg when the present list holds a login present, and claims it on click. The
 * state is static and shared: it becomes ENABLE when Update finds a login present and PRESENT_REQ
 * while the request runs. The static OpenLoginBonusPopup callback resets it, then shows the
 * present, maintenance or error popup. The instance is found under GameManager on first use and
 * cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeLoginBonus : GMonoBehaviour
{
	enum eState{
		IDLE,
		ENABLE,
		PRESENT_REQ,
	}

	static eState m_eEtate = eState.IDLE;
	static HomeLoginBonus loginBonus{
		get{
			if(mInstance == null)
			{
				mInstance = GameManager.Search().transform.GetComponentInChildren < HomeLoginBonus >();
			}
			return mInstance;
		}
	}
	static HomeLoginBonus mInstance;
	GameObject mEggObject;
	GameObject eggObject{
		get{
			if(mEggObject == null)
			{
				mEggObject = transform.FindChild("Sprite").gameObject;
			}
			return mEggObject;
		}
	}

	bool mIsInit;

	void Start(){
		mIsInit = false;
	}

	#region MonoBehaviour

	void Update () {
		// The check runs once, on the first frame after the present request has succeeded.
		if(mIsInit) return;

		if(!PresentServer.IsSuccess()) return;

		mIsInit = true;

		eggObject.SetActive(false);

		List<PresentServer.Data> presentList = PresentServer.GetPresentList();

		if (presentList == null ||
		    presentList.Count <= 0)
		{
			return;
		}
		
		for (int i = 0; i < presentList.Count; i++)
		{
			if(PresentServer.GetLoginPresentIds().Contains(presentList[i].mPresent_id))
			{
				eggObject.SetActive(true);
				m_eEtate = eState.ENABLE;
				break;
			}
		}
	}
	
	#endregion

	public void OnClickLoginBonus()
	{
		// Only ENABLE accepts a click, so clicking again during the request does nothing.
		if(m_eEtate != eState.ENABLE) return;
		m_eEtate = eState.PRESENT_REQ;

		eggObject.SetActive(false);
		PresentServer.Request(
			globalObject.user.guid,
			0, 
			PresentServer.eReqestType.LOGIN_PRESENT,
			OpenLoginBonusPopup);        
	}

	public static void OpenLoginBonusPopup()
	{
		m_eEtate = eState.IDLE;
		// A null present leaves the state IDLE and the egg hidden.
		if(PresentServer.GetPresentData () == null){
			return;
		}

		if(PresentServer.IsSuccess())
		{
			GameObject popup_obj = Resources.Load<PopupController>("Panels/PopupPresent").OpenByChildAndGetInstance();
			popup_obj.GetComponent<PopupPresent>().Init(
				PresentServer.GetPresentData().mContent_id, 
				PresentServer.GetPresentData().mContent_type, 
				PresentServer.GetPresentData().mDesc, true);
		}
		else if(PresentServer.IsMaintaince())
		{
			GameObject go = Resources.Load<PopupController>("Panels/PopupGameNoticeMaintaince").OpenByChildAndGetInstance();
			go.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince(
				PresentServer.GetErrorMessage()
				);
		}
		else
		{
			// On a connection failure the state returns to ENABLE and the egg reappears, so the
			// user can click again.
			m_eEtate = eState.ENABLE;
			GameObject popup_obj = 
				Resources.Load<PopupController>("Panels/PopupFailedConnectGameNotice").OpenAndGetInstance();
			popup_obj.GetComponent<PopupFailedConnectGameNotice>().Init (null, true);
			
			//エラーポップアップ出すので時間一時的に戻す
			BackButtonDispatcher.bTempoTemporarilyEffective = true;
			loginBonus.eggObject.SetActive(true);
		}
	}
	
	void OnDestroy(){
		mInstance = null;
	}

}
