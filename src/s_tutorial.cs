/*
 * Asset table of serialized records, each holding only an integer id.
 */
using System;
using UnityEngine;

public class s_tutorial : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
	}
}
