/// <summary>
/// s_lunchbox_objects.open_type as the lunch box editor reads it: BASE is open from the start
/// (Constants.eLunchBoxObjectType.ALLWAYS_OPEN), COOKBOOK opens with a cooked item
/// (user.cookItemIds), ITEM_GIVE with a held item; the other open types go by the egg's eat count
/// or the bought lunch box objects.
/// </summary>
public enum eLOCK_STATE_KIND
{
	BASE = (int)Constants.eLunchBoxObjectType.ALLWAYS_OPEN,
	COOKBOOK = 8,
	ITEM_GIVE = 9,
}
