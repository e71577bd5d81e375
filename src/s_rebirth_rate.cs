/*
 * ScriptableObject asset holding a Unity-serialized array of Record entries.
 */
using System;
using UnityEngine;

public class s_rebirth_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
	}
}
