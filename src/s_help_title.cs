/*
 * Unity asset of help titles, each Record an id and a title.
 */
using System;
using UnityEngine;

public class s_help_title : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string title;
	}
}
