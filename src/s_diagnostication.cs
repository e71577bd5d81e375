/*
 * ScriptableObject asset holding serializable records of eight integer fields, from
 * diagnostication_id through image_id, which Unity stores as asset data.
 */
using System;
using UnityEngine;

public class s_diagnostication : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int diagnostication_id;
        public int diagnostication_type;
        public int union_int;
        public int priority_point;
        public int egg_image_id;
        public int voice_egg_id;
        public int voice_id;
        public int image_id;
	}
}
