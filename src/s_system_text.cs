/*
 * Asset table of serialized records pairing a string key with a Text string.
 */
using System;
using UnityEngine;

public class s_system_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string key;
        public string Text;
	}
}
