/*
 * Unity asset whose Record type declares no fields, so its entries hold no values.
 */
using System;
using UnityEngine;

public class s_image_voice : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
	}
}
