/*
 * Serializable record pairing an item id with its count.
 */
using UnityEngine;

[System.Serializable]
public class UsefulItemData
{
	public int id;
	public int count;

	public UsefulItemData ()
	{
	}
}
