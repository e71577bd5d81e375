/*
 * Interpolates position and scale between start and target values, storing the results in
 * localPosition and localScale.
 */
using UnityEngine;

public class LerpTransform {
	public Vector3 startPosition = new Vector3();
	public Vector3 startScale = new Vector3();
	
	public Vector3 targetPosition = new Vector3();
	public Vector3 targetScale = new Vector3();

	public Vector3 localPosition = new Vector3();
	public Vector3 localScale = new Vector3();

	public void Lerp(float t)
	{
		// Vector3.Lerp clamps t to 0..1, so t 0.5 gives the midpoint and t 2 gives the target.
		localPosition = Vector3.Lerp(startPosition, targetPosition, t);
		localScale = Vector3.Lerp(startScale, targetScale, t);
	}
}
