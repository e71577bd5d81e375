using System;
using UnityEngine;

public class s_lunchbox_limit_price : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int limit;
        public int price;	// gold eggs paid to reach this limit
	}
}
