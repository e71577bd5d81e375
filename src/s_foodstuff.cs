/*
 * Unity asset pairing each egg_id with a foodstuff_id, one pair per Record.
 */
using System;
using UnityEngine;

public class s_foodstuff : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int egg_id;
        public int foodstuff_id;
	}
}
