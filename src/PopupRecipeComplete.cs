using UnityEngine;

/// <summary>
/// Recipe-complete banner placed in the discovery popup; the announcement of a completed recipe
/// itself goes through UserAnnounce.
/// </summary>
public class PopupRecipeComplete : PopupController
{
}
