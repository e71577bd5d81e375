/*
 * ScriptableObject asset whose serialized records each hold one Text string.
 */
using System;
using UnityEngine;

public class s_privacy_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string Text;
	}
}
