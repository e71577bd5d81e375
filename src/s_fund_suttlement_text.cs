/*
 * Unity asset holding a list of texts; its Records carry no id, only Text.
 */
using System;
using UnityEngine;

public class s_fund_suttlement_text : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public string Text;
	}
}
