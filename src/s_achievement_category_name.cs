/*
 * ScriptableObject asset holding records that pair an achievement_category_id with its text.
 */
using System;
using UnityEngine;

public class s_achievement_category_name : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int achievement_category_id;
        public string text;
	}
}
