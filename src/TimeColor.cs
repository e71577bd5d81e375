/*
 * Serializable inspector entry pairing a start and end time with a color.
 */
using UnityEngine;

[System.Serializable]
public class TimeColor
{
	[SerializeField]
	public float startTime;
	[SerializeField]
	public float endTime;
	[SerializeField]
	public Color color;
}
