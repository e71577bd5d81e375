/*
 * ScriptableObject asset holding serializable records that each carry a single Text string.
 */
using System;
using UnityEngine;

public class s_agreement : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string Text;
	}
}
