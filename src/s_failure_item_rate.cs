/*
 * Unity asset of item_id, recipe_id and weight triples, one per Record.
 */
using System;
using UnityEngine;

public class s_failure_item_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int item_id;
        public int recipe_id;
        public int weight;
	}
}
