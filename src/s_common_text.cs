/*
 * ScriptableObject asset holding records that map a string key to a Text string.
 */
using System;
using UnityEngine;

public class s_common_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string key;
        public string Text;
	}
}
