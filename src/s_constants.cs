/*
 * ScriptableObject asset holding serializable records that pair an integer id with an integer
 * value.
 */
using System;
using UnityEngine;

public class s_constants : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int value;
	}
}
