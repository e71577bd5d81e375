/*
 * Unity asset holding egg spall texts, each Record keyed by a string rather than a number.
 */
using System;
using UnityEngine;

public class s_egg_spall_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string key;
        public string Text;
	}
}
