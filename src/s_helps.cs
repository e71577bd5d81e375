/*
 * Unity asset of help texts, each Record an id and its text.
 */
using System;
using UnityEngine;

public class s_helps : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public string text;
	}
}
