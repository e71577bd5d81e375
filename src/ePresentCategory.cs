/// <summary>
/// What a roulette result hands out: an egg, or an item together with the recipe's failure egg.
/// </summary>
public enum ePresentCategory
{
	INVALID,
	EGG,
	ITEM,
}
