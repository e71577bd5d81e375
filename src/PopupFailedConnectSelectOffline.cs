/*
 * Shows a connection-error popup offering a retry or an offline path. Either Init method stores
 * the two callbacks and fills the title and explanation labels from system text keys; they differ
 * only in the explanation key. Each click handler runs its own callback, clears both, then closes
 * the popup.
 */
using UnityEngine;

public class PopupFailedConnectSelectOffline : PopupController
{
	public delegate void Method();

	public PopupFailedConnectSelectOffline.Method retryMethod;

	public PopupFailedConnectSelectOffline.Method offlineMethod;

	public void Init(PopupFailedConnectSelectOffline.Method _retryMethod, PopupFailedConnectSelectOffline.Method _offlineMethod)
	{
		// Wrapping each argument's Invoke requires both arguments to be non-null.
		this.retryMethod = new PopupFailedConnectSelectOffline.Method(_retryMethod.Invoke);
		this.offlineMethod = new PopupFailedConnectSelectOffline.Method(_offlineMethod.Invoke);
		UILabel titleLabel = base.transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
		titleLabel.text = StaticDataLoader.GetSystemTextByKey("connection_error_title");
		UILabel explainLabel = base.transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>();
		explainLabel.text = StaticDataLoader.GetSystemTextByKey("connection_error_desc_offline");
	}

	public void InitUserLog(PopupFailedConnectSelectOffline.Method _retryMethod, PopupFailedConnectSelectOffline.Method _offlineMethod)
	{
		this.retryMethod = new PopupFailedConnectSelectOffline.Method(_retryMethod.Invoke);
		this.offlineMethod = new PopupFailedConnectSelectOffline.Method(_offlineMethod.Invoke);
		UILabel titleLabel = base.transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
		titleLabel.text = StaticDataLoader.GetSystemTextByKey("connection_error_title");
		UILabel explainLabel = base.transform.FindChild("TransformObject/Explain/Label").GetComponent<UILabel>();
		// Same setup as Init but with the cooking variant of the offline explanation.
		explainLabel.text = StaticDataLoader.GetSystemTextByKey("connection_error_desc_offline_cooking");
	}

	public void OnClickRetry()
	{
		if (this.retryMethod != null)
		{
			this.retryMethod();
		}
		// Clearing both callbacks means a later click finds nothing to run, so each popup fires at
		// most one callback.
		this.retryMethod = null;
		this.offlineMethod = null;
		base.Close();
	}

	public void OnClickConnection()
	{
		if (this.offlineMethod != null)
		{
			// Despite the handler's name, this runs the offline callback.
			this.offlineMethod();
		}
		this.offlineMethod = null;
		this.retryMethod = null;
		base.Close();
	}
}
