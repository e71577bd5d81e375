/*
 * Asset table of serialized records pairing an integer id with a flag_name string.
 */
using System;
using UnityEngine;

public class s_tutorial_flag : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string flag_name;
	}
}
