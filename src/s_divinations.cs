/*
 * ScriptableObject asset holding records of an id, a type and a contents_id, all integers.
 */
using System;
using UnityEngine;

public class s_divinations : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int type;
        public int contents_id;
	}
}
