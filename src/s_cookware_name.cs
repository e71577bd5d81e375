/*
 * ScriptableObject asset holding records that pair a cooking_place_id with a Text string.
 */
using System;
using UnityEngine;

public class s_cookware_name : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int cooking_place_id;
        public string Text;
	}
}
