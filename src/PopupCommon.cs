/*
 * Open loads the prefab, opens it as a child popup and calls Init, which stores both callbacks and
 * shows either OK alone or Yes and No. Each click clears both callbacks, runs the chosen one if
 * set, then closes.
 */
using UnityEngine;

/// <summary>
/// The general message popup: a title, a text, and an OK button or Yes/No buttons, each running the
/// callback it was given and closing the popup.
/// </summary>
public class PopupCommon : PopupController
{
	public enum eType
	{
		OK,
		/// <summary>
		/// Any type other than OK shows the Yes and No buttons.
		/// </summary>
		YES_NO_YNC,
	}

	public delegate void OnClickCallback();

	const string PREFAB_PATH = "Panels/PopupCommon";

	OnClickCallback mOnYes;
	OnClickCallback mOnNo;

	public static PopupCommon Open(eType type, string title, string text, OnClickCallback on_yes = null, OnClickCallback on_no = null)
	{
		GameObject obj = Resources.Load<PopupController>(PREFAB_PATH).OpenByChildAndGetInstance();
		PopupCommon popup = obj.GetComponent<PopupCommon>();
		popup.Init(type, title, text, on_yes, on_no);
		return popup;
	}

	public void Init(eType type, string title, string text, OnClickCallback on_yes, OnClickCallback on_no)
	{
		mOnYes = on_yes;
		mOnNo = on_no;
		transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>().text = title;
		transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>().text = text;
		transform.FindChild("TransformObject/ButtonOK").gameObject.SetActive(type == eType.OK);
		transform.FindChild("TransformObject/ButtonYes").gameObject.SetActive(type != eType.OK);
		transform.FindChild("TransformObject/ButtonNo").gameObject.SetActive(type != eType.OK);
	}

	public void OnClickYes()
	{
		// Clearing both fields before the call means a repeated click, or a call made from inside
		// the callback, runs nothing more.
		OnClickCallback callback = mOnYes;
		mOnYes = null;
		mOnNo = null;
		if (callback != null) callback();
		Close();
	}

	public void OnClickNo()
	{
		OnClickCallback callback = mOnNo;
		mOnYes = null;
		mOnNo = null;
		if (callback != null) callback();
		Close();
	}
}
