/*
 * Asset table of serialized records mapping shop_open_explain_id to a Text string.
 */
using System;
using UnityEngine;

public class s_shop_open_explain : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int shop_open_explain_id;
        public string Text;
	}
}
