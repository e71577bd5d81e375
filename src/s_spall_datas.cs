/*
 * Asset table of serialized records pairing a recipe_id with an integer num.
 */
using System;
using UnityEngine;

public class s_spall_datas : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int recipe_id;
        public int num;
	}
}
