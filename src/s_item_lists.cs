/*
 * Unity asset of item definitions; ShopManager unlocks the lunch box tabs once the item whose
 * effect_id is OPEN_LUNCHBOX is owned.
 */
using System;
using UnityEngine;

public class s_item_lists : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int category;
        public int effect_id;
        public int effect_rate;
        public int image_id;
        public string home_object;
	}
}
