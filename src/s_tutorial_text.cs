/*
 * Asset table of serialized records mapping tutorial_text_id integers to Text strings.
 */
using System;
using UnityEngine;

public class s_tutorial_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int tutorial_text_id;
        public string Text;
	}
}
