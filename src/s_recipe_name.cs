/*
 * Asset table of serialized records, each mapping a recipe_id to a text string.
 */
using System;
using UnityEngine;

public class s_recipe_name : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int recipe_id;
        public string text;
	}
}
