/*
 * ScriptableObject asset holding records that pair an achievement_id with a reward_id.
 */
using System;
using UnityEngine;

public class s_achievement_reward_datas : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int achievement_id;
        public int reward_id;
	}
}
