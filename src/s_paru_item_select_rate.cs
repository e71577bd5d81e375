/*
 * Unity asset of item_id, item_select_id and weight triples, one per Record.
 */
using System;
using UnityEngine;

public class s_paru_item_select_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int item_id;
        public int item_select_id;
        public int weight;
	}
}
