/*
 * ScriptableObject asset holding serializable achievement records whose seven fields are all
 * integers, stored by Unity as asset data.
 */
using System;
using UnityEngine;

public class s_achievement : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int achievement_id;
        public int type;
        public int conditions_detail;
        public int count;
        public int reward_type;
        public int explain_id;
        public int open_id;
	}
}
