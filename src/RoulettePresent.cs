/// <summary>
/// The roulette's prize: the egg that was cooked (id) and, for the ITEM category, the item given
/// with it (item_id, 0 for none).
/// </summary>
public class RoulettePresent
{
	public ePresentCategory category = ePresentCategory.INVALID;

	public int id;

	public int item_id;
}
