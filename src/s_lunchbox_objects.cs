/*
 * Unity asset of lunch box object definitions, one Record per object.
 */
using System;
using UnityEngine;

public class s_lunchbox_objects : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        /// <summary>
        /// An eFOOD_TYPE value, NORMAL or JOIN.
        /// </summary>
        public int type;
        /// <summary>
        /// An eFOOD_CATEGORY value.
        /// </summary>
        public int category;
        public int kind;
        /// <summary>
        /// Read as eLOCK_STATE_KIND, where BASE means open from the start.
        /// </summary>
        public int open_type;
        public int open_id;
        public int union_id;
        public int calorie;
        public int salt_content;
        public int scale_min;
        public int scale_max;
        public string icon;
        public string sprite1;
        public string sprite2;
	}
}
