/*
 * Asset table of serialized records pairing an integer id with a Text string.
 */
using System;
using UnityEngine;

public class s_scroll_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string Text;
	}
}
