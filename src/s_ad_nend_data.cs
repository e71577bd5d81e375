/*
 * ScriptableObject asset holding records of an id, an api_key string, a spot_id and a union_int.
 */
using System;
using UnityEngine;

public class s_ad_nend_data : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string api_key;
        public int spot_id;
        public int union_int;
	}
}
