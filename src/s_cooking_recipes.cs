/*
 * ScriptableObject asset holding serializable recipe records of fifteen fields, all integers
 * except start_time and end_time.
 */
using System;
using UnityEngine;

public class s_cooking_recipes : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int recipe_id;
        public int coock_ware;
        public int grade;
        public int need_seconds;
        public int failure_item;
        public int failure_egg;
        public int hidden_egg_type;
        public int hidden_union_int;
        public int recipe_complete_state;
        public int comp_state_union;
        public int price_type;
        public int price;
        /// <summary>
        /// start_time and end_time are kept as plain strings, and nothing in this class parses or
        /// checks their format.
        /// </summary>
        public string start_time;
        public string end_time;
        public int is_event;
	}
}
