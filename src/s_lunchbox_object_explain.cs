/*
 * Unity asset of lunch box object explanation texts, each Record keyed by lunchbox_object_id.
 */
using System;
using UnityEngine;

public class s_lunchbox_object_explain : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int lunchbox_object_id;
        public string text;
	}
}
