/*
 * Unity asset pairing pos_id with pos_y_rate, which is stored as a string, not a number.
 */
using System;
using UnityEngine;

public class s_nend_pos : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int pos_id;
        public string pos_y_rate;
	}
}
