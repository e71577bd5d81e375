/*
 * ScriptableObject asset holding records that give an announce_id a title, a sub_title and a text
 * string.
 */
using System;
using UnityEngine;

public class s_announce_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int announce_id;
        public string title;
        public string sub_title;
        public string text;
	}
}
