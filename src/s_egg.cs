/*
 * ScriptableObject asset holding serializable records of twenty-one integer fields each, running
 * from egg_id through offset_x, offset_y and size to the voice ids and, last, open_type and
 * open_id. Unity stores the records array as asset data.
 */
using System;
using UnityEngine;

public class s_egg : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int egg_id;
        public int rarity;
        public int dictionary_id;
        public int anim_id;
        public int image_id;
        public int offset_x;
        public int offset_y;
        public int size;
        public int recipe_id;
        public int attribute;
        public int achievement_category_id;
        public int dish;
        public int need_gp;
        public int born_GP;
        public int unique_voice;
        public int unique_rare_voice;
        public int voice_morning;
        public int voice_day;
        public int voice_night;
        public int open_type;
        public int open_id;
	}
}
