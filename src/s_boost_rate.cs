/*
 * ScriptableObject asset holding records that pair a boost_id with an integer boost_rate.
 */
using System;
using UnityEngine;

public class s_boost_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int boost_id;
        public int boost_rate;
	}
}
