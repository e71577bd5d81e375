/*
 * Unity asset whose serialized records array holds one Text string per entry.
 */
using System;
using UnityEngine;

public class s_special_commercial_code : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string Text;
	}
}
