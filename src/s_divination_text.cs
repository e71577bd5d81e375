/*
 * ScriptableObject asset holding serializable records that pair an integer id with a text string.
 */
using System;
using UnityEngine;

public class s_divination_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string text;
	}
}
