using UnityEngine;

/// <summary>
/// アイテムを開くボタン.
/// </summary>
public class ButtonUsefulItem : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// アイテムを開く
	/// </summary>
	public void OpenUsefulItem()
	{
		// Each call opens the popup loaded from Resources.
		Resources.Load<PopupController>("Panels/PopupUsefulItem").Open();
	}
}
