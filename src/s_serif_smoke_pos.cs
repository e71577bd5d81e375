/*
 * Asset table of serialized records, each holding a single integer count.
 */
using System;
using UnityEngine;

public class s_serif_smoke_pos : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int count;
	}
}
