/*
 * Asset table of serialized records pairing an egg_id with an integer scale.
 */
using System;
using UnityEngine;

public class s_select_gudetama_menu_scale : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int egg_id;
        public int scale;
	}
}
