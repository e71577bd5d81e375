/*
 * Unity asset holding item explanation texts, each Record keyed by item_explain_id.
 */
using System;
using UnityEngine;

public class s_item_explain : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int item_explain_id;
        public string Text;
	}
}
