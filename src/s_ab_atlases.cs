/*
 * ScriptableObject asset holding serializable records of an id, a path and an atlas name.
 */
using System;
using UnityEngine;

public class s_ab_atlases : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
		public int id;
		public string path;
		public string atlas_name;
	}
}
