/*
 * Takes a one-shot screenshot of the home screen when the capture button is clicked. It hides the
 * scroll button, the screenshot button and the footer banner, blocks input, and adds a decoration
 * overlay under the header. It then has CaptureScreen save the shot to the home capture path. On
 * the end callback, a coroutine waits one second, removes the overlay, restores the banner and
 * opens the share popup with that path. Closing the popup shows the buttons again and resets the
 * state to IDLE, so m_eState gates the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeScreenshot : GMonoBehaviour
{
	/*
	 * ----------변수----------
	 */

	enum eState
	{
		IDLE,
		CAPTURING
	}

	/// <summary>
	/// Stays CAPTURING from the click until CloseShareScreen runs, which is reached only through
	/// the share popup's close event.
	/// </summary>
	private eState m_eState;
	private CaptureScreen mCaptureScreen;
	private CaptureScreen captureScreen
	{
		get
		{
			if (mCaptureScreen == null)
			{
				mCaptureScreen = GetComponent<CaptureScreen>();
			}
			return mCaptureScreen;
		}
	}

	private GameObject mScrollButton;
	private GameObject scrollButton
	{
		get
		{
			if (mScrollButton == null)
			{
				mScrollButton = transform.parent.FindChild("ScrollButtonLeft").gameObject;
			}
			return mScrollButton;
		}
	}

	GameObject caputureDecoObj;

	GameObject objectPopupDiscoverShare;

	/*
	 * ----------OnClick 관련----------
	 */
	public void OnClickCaputureButton()
	{
		if (m_eState != eState.IDLE) // 팝업, 공유, 캡쳐, 커뮤니티 중 하나에 대한 스크린샷이 연속으로 일어나지 않도록. 촬영중에는 등록 버튼을 누를 수 없다.
			return;
		else
			m_eState = eState.CAPTURING;

		CaptureStart();

	}

	/*
	 * ----------캡쳐X 로직 관련----------
	 */
	private void CaptureStart()
	{
		scrollButton.SetActive(false); // 스크롤 버튼들 임시로 끈다.

		globalObject.blinderPanel.inputStealer.SetActive(true);
		globalObject.blinderPanel.DeleteTapEffectAll(); // 화면에 떠있는 탭이펙트
		globalObject.blinderPanel.inputStealer.SetActive(true);

		BannerManager.Instance.SetFooterBannerActive(false);

		Common.GoFindChild(transform.parent.gameObject, "ButtonScreenShot").SetActive(false);

		GameObject parent = Common.GoFindChild(HeaderAccessor.header.gameObject, "CaptureDecoObjParent");
		GameObject prefab = Resources.Load<GameObject>("Share/CaptureDeco");
		caputureDecoObj = Instantiate(prefab) as GameObject;
		Common.GoSetParent(caputureDecoObj, parent);

		// The first callback is empty; CaptureEnd, passed second, is what continues the flow.
		captureScreen.ScreenShot(Constants.homeCapturePath, new EventDelegate(), new EventDelegate(CaptureEnd));
	}
	private void CaptureEnd()
	{
		StartCoroutine("ClearTriggerDelay");
	}

	public void OpenPopupDiscoverShare()
	{
		// The field is cleared only in CloseShareScreen, so a second call while the popup exists
		// does nothing.
		if (objectPopupDiscoverShare != null)
			return;

		//이벤트 등록
		EventDelegate eventDelegate = new EventDelegate(this, "CloseShareScreen");

		//오브젝트 이펙트 생성
		const string PREFAB_NAME = "Panels/PopupDiscoverShare";
		objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>(PREFAB_NAME).OpenByChildAndGetInstance();
		objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init(string.Empty, Constants.homeCapturePath, eventDelegate, GDSns.ePlace.HOME);

		// Lifts the input blocking that CaptureStart turned on, once the popup is open.
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	private IEnumerator ClearTriggerDelay()
	{
		yield return new WaitForSeconds(1.0f);
		Common.GoKill(caputureDecoObj);
		caputureDecoObj = null;

		BannerManager.Instance.SetFooterBannerActive(true);

		//팝업띄우기
		OpenPopupDiscoverShare();
	}

	public void CloseShareScreen()
	{
		Common.GoFindChild(transform.parent.gameObject, "ButtonScreenShot").SetActive(true);
		scrollButton.SetActive(true);

		objectPopupDiscoverShare = null;

		m_eState = eState.IDLE;
	}
}
