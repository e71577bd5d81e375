/*
 * Asset table of serialized records, each holding integer min and max values.
 */
using System;
using UnityEngine;

public class s_tap_voice_second : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int min;
        public int max;
	}
}
