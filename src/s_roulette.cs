/*
 * Asset table of serialized records holding rarity, roulette_spd and max_spd_second integers.
 */
using System;
using UnityEngine;

public class s_roulette : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int rarity;
        public int roulette_spd;
        public int max_spd_second;
	}
}
