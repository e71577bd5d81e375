using UnityEngine;

/// <summary>
/// Cookware grade: level 1, plus one for each level-up item owned in order. The level-up items of
/// a cookware are the shop items Constants.ITEM_ID.MANAITA_LV2 + (tool - 1) + 4 * (level - 1): the
/// level-2 items of the four tools, then the level-3 ones, and so on while the shop lists them.
/// </summary>
public static class CookWareGradeUp
{
	private static GlobalObject globalObject
	{
		get
		{
			GameObject obj = GameObject.Find("Global");
			return obj == null ? null : obj.GetComponent<GlobalObject>();
		}
	}

	private static int GetLevelUpItemId(Constants.CookWareType type, int level)
	{
		return (int)Constants.ITEM_ID.MANAITA_LV2 + ((int)type - 1) + 4 * (level - 1);
	}

	public static int GetLevCookWare(Constants.CookWareType type)
	{
		int level = 1;
		while (globalObject.user.cookItemIds.Contains(GetLevelUpItemId(type, level)))
		{
			level++;
		}
		return level;
	}

	/// <summary>
	/// The item that raises the cookware to its next level, or 0 when the shop has none (top level).
	/// </summary>
	public static int GetNeedItemIdCookWare(Constants.CookWareType type)
	{
		if (type <= Constants.CookWareType.UNKNOWN || (int)type > GDUtillity.GetCookWareNum())
		{
			return 0;
		}
		int itemId = GetLevelUpItemId(type, GetLevCookWare(type));
		return StaticDataLoader.GetShopDataById(itemId) == null ? 0 : itemId;
	}

	public static bool IsGradeUpCookWare(Constants.CookWareType type)
	{
		return GetNeedItemIdCookWare(type) != 0;
	}
}
