/*
 * Asset table of serialized records pairing a voice_id with a voice_category_id.
 */
using System;
using UnityEngine;

public class s_random_voice_list : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int voice_id;
        public int voice_category_id;
	}
}
