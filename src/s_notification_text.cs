/*
 * Unity asset of notification texts, each Record holding an id, a type, a place, the Text and a
 * sound name.
 */
using System;
using UnityEngine;

public class s_notification_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int notification_id;
        public int notification_type;
        public int place;
        public string Text;
        public string sound;
	}
}
