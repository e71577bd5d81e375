/*
 * Unity asset of lunch box collider Records, each an id with x, y, rot, w, h and r values.
 */
using System;
using UnityEngine;

public class s_lunchbox_colliders : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int x;
        public int y;
        public int rot;
        public int w;
        public int h;
        public int r;
	}
}
