/*
 * Fills the ItemName and Info labels, wrapping each text in the same NGUI colour tag.
 */
using UnityEngine;

public class GachaItemInfo : MonoBehaviour
{	
	public void Init(string itemName, string info)
	{
		transform.FindChild("ItemName").GetComponent<UILabel>().text = string.Format("[401F0E]{0}[-]", itemName);
		transform.FindChild("Info").GetComponent<UILabel>().text = string.Format("[401F0E]{0}[-]", info);
	}
}
