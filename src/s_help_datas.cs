/*
 * Unity asset linking each help id to a text_id and an image_id.
 */
using System;
using UnityEngine;

public class s_help_datas : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int text_id;
        public int image_id;
	}
}
