/*
 * Unity asset holding egg name texts, each Record keyed by egg_name_id.
 */
using System;
using UnityEngine;

public class s_egg_name : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int egg_name_id;
        public string Text;
	}
}
