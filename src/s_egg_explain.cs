/*
 * Unity asset holding egg explanation texts, each Record keyed by egg_explain_id.
 */
using System;
using UnityEngine;

public class s_egg_explain : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int egg_explain_id;
        public string Text;
	}
}
