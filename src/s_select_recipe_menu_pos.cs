/*
 * Asset table of serialized records giving an index with integer pos_x, pos_y and scale.
 */
using System;
using UnityEngine;

public class s_select_recipe_menu_pos : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int index;
        public int pos_x;
        public int pos_y;
        public int scale;
	}
}
