/*
 * Unity asset listing recipe_id values, one per Record and nothing else.
 */
using System;
using UnityEngine;

public class s_need_open_recipes : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int recipe_id;
	}
}
