/*
 * Asset table of serialized records, each giving an integer id with pack, prefab and parent
 * strings.
 */
using System;
using UnityEngine;

public class s_reform_objects : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string pack;
        public string prefab;
        public string parent;
	}
}
