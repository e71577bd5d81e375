/*
 * ScriptableObject asset holding records of three integers: announce_category, announce_text and
 * union.
 */
using System;
using UnityEngine;

public class s_announce : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int announce_category;
        public int announce_text;
        public int union;
	}
}
