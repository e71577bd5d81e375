/*
 * Unity asset pairing each id with a bgm name, one pair per Record.
 */
using System;
using UnityEngine;

public class s_event_bgm : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string bgm;
	}
}
