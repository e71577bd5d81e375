/*
 * Asset table of serialized records linking event_id, event_gacha_id and reform_id integers.
 */
using System;
using UnityEngine;

public class s_reform_events : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int event_id;
        public int event_gacha_id;
        public int reform_id;
	}
}
