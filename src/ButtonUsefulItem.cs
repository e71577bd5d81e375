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
		// The cooking screen above this button opens the list and initialises it.
		GetComponentInParent<DuringCooking>().OnClickUsefulItem();
	}
}
