using UnityEngine;

/// <summary>
/// The connection-failure notice (and, on the maintenance prefab, the maintenance notice). With a retry
/// method its button runs it; otherwise the button only closes.
/// </summary>
public class PopupFailedConnectGameNotice : PopupController
{
	public delegate void RetryMethod();

	RetryMethod mRetryMethod;

	public void SetRetryMethod(RetryMethod method)
	{
		mRetryMethod = method;
		SetTexts(null, true);
	}

	/// <summary>Shows the server's message, or the standard text when it is null; is_button shows the close button.</summary>
	public void Init(string message, bool is_button)
	{
		mRetryMethod = null;
		SetTexts(message, is_button);
	}

	public void InitMaintaince(string message)
	{
		mRetryMethod = null;
		transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>().text = message;
	}

	void SetTexts(string message, bool is_button)
	{
		transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>().text = StaticDataLoader.GetSystemTextByKey("connection_error_title");
		transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>().text =
			string.IsNullOrEmpty(message) ? StaticDataLoader.GetSystemTextByKey("connection_error_desc") : message;
		transform.FindChild("TransformObject/Button").gameObject.SetActive(is_button);
	}

	public void OnClick()
	{
		RetryMethod method = mRetryMethod;
		mRetryMethod = null;
		if (method != null) method();
		Close();
	}
}
