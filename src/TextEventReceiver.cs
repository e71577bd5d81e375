using UnityEngine;

/// <summary>
/// Receives the end of a GameText: GameText calls EndText when the last page is tapped away.
/// </summary>
public class TextEventReceiver : GMonoBehaviour
{
	public virtual void EndText()
	{
	}
}
