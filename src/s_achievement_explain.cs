/*
 * ScriptableObject asset holding records that pair an achievement_explain_id with its text.
 */
using System;
using UnityEngine;

public class s_achievement_explain : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int achievement_explain_id;
        public string text;
	}
}
