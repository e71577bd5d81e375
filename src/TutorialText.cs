/*
 * A ScriptableObject asset that holds an array of tutorial text strings.
 */
using UnityEngine;

public class TutorialText : ScriptableObject {
	public string[] texts;
}
