/*
 * A ScriptableObject asset that holds an id, an item name, a price and a gp amount.
 */
using UnityEngine;

public class BillItem : ScriptableObject {
	public string id;
	public string itemName;
	public int price;
	public int gp;
}
