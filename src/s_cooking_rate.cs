/*
 * ScriptableObject asset holding serializable records of seven integer fields, starting with
 * Rarity, which Unity stores as asset data.
 */
using System;
using UnityEngine;

public class s_cooking_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int Rarity;
        public int surprise;
        public int failure;
        public int rebith;
        public int paru_egg;
        public int paru_item;
        public int paru_item_select_id;
	}
}
