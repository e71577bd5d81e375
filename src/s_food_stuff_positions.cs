/*
 * Unity asset of positions by place_id, each Record holding x, y and a depth.
 */
using System;
using UnityEngine;

public class s_food_stuff_positions : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int place_id;
        public int x;
        public int y;
        public int depth;
	}
}
