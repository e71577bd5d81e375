/*
 * A ScriptableObject asset that holds one help title and its text.
 */
using UnityEngine;

public class HelpText : ScriptableObject {
	public string title;
	public string text;
}
