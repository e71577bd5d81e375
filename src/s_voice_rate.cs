using System;
using UnityEngine;

/// <summary>
/// Asset table of serialized records pairing an integer id with an integer rate.
/// </summary>
public class s_voice_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int rate;
	}
}
