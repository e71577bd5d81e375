/*
 * Unity asset holding item name texts, each Record keyed by item_name_id.
 */
using System;
using UnityEngine;

public class s_item_name : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int item_name_id;
        public string Text;
	}
}
