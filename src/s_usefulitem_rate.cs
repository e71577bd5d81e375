using System;
using UnityEngine;

/// <summary>
/// Unity asset whose serialized records array holds one integer id per entry.
/// </summary>
public class s_usefulitem_rate : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
	}
}
