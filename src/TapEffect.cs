using UnityEngine;

/// <summary>
/// The effect the blinder panel shows where the screen is tapped; it removes itself once played.
/// </summary>
public class TapEffect : MonoBehaviour
{
	[SerializeField]
	float lifeTime = 0.5f;

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
