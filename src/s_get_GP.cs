/*
 * Unity asset where each Record pairs a user_level with its tap_gp, voice_gp, sp_voice_gp and
 * soy_souce_gp values.
 */
using System;
using UnityEngine;

public class s_get_GP : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int user_level;
        public int tap_gp;
        public int voice_gp;
        public int sp_voice_gp;
        public int soy_souce_gp;
	}
}
