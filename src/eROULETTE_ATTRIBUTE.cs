/// <summary>
/// Result of a roulette panel and of a finished cook; it is saved as a number in the cookware data
/// (cooking_result), so the order must not change.
/// </summary>
public enum eROULETTE_ATTRIBUTE
{
	NORMAL,
	SURPRIZE,
	FAILURE,
	REBIRTH,
	FAILURE_ITEM,
	SECRET,
}
