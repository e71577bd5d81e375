/*
 * Asset table of serialized records pairing integer time and num values.
 */
using System;
using UnityEngine;

public class s_smoke_voice_time : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int time;
        public int num;
	}
}
