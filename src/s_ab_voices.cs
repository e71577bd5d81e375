/*
 * ScriptableObject asset holding serializable records that pair an ab_file number with a voice_id.
 */
using System;
using UnityEngine;

public class s_ab_voices : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int ab_file;
        public int voice_id;
	}
}
