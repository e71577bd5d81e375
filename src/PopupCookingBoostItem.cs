/*
 * Builds one tappable row per owned item in the five boost categories, keyed by item id, and keeps
 * all selection state in the Roulette. Each tap forwards the id to the roulette, and UpdateView
 * then rereads its selected list to set every row's Check mark and the surprise label. Init must
 * run before any click, because it sets the roulette reference. Close tells the roulette to finish
 * once, after the popup's own close has begun.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boost items before the roulette spins (opened from Roulette.OnClickBoostItem): lists the owned
/// useful items that act on the roulette, one row each; a tap on a row selects or deselects it on
/// the roulette, and the surprise label shows the surprise share with the selected items. Closing
/// hands back to the roulette, which reshapes its wedges (Roulette.OnFinishBoostItem).
/// </summary>
public class PopupCookingBoostItem : PopupController
{
	/// <summary>
	/// Rows are added category by category in this order, then item by item as StaticDataLoader
	/// returns them.
	/// </summary>
	private static readonly Constants.ITEM_CATEGORY[] BOOST_CATEGORIES =
	{
		Constants.ITEM_CATEGORY.Ingredient,
		Constants.ITEM_CATEGORY.RouletteExemption,
		Constants.ITEM_CATEGORY.RouletteDeceleration,
		Constants.ITEM_CATEGORY.Supprize_Ingredient,
		Constants.ITEM_CATEGORY.Supprize_Absolutely,
	};

	[SerializeField]
	private GameObject boostItemPrefab;

	private Roulette mRoulette;

	private Dictionary<int, GameObject> mRows = new Dictionary<int, GameObject>();

	private Transform grid
	{
		get
		{
			// This is looked up on every access, and AddRow adds no row when the path is missing.
			return transform.FindChild("TransformObject/Grid");
		}
	}

	public void Init(Roulette roulette)
	{
		mRoulette = roulette;
		mRows.Clear();
		foreach (Constants.ITEM_CATEGORY category in BOOST_CATEGORIES)
		{
			foreach (s_item_lists.Record item in StaticDataLoader.GetItemDatas((int)category))
			{
				UsefulItemData have;
				// Items the user has no entry for, or holds a count of zero or less, get no row.
				if (!globalObject.userItems.dicUseful.TryGetValue(item.id, out have) || have.count <= 0)
				{
					continue;
				}
				AddRow(item, have.count);
			}
		}
		Common.GoGridReset(Common.GoFindChild(gameObject, "TransformObject/Grid"));
		UpdateView();
		BackButtonDispatcher.Add(Close, false);
	}

	private void AddRow(s_item_lists.Record item, int count)
	{
		if (boostItemPrefab == null || grid == null)
		{
			return;
		}
		GameObject row = (GameObject)Instantiate(boostItemPrefab);
		row.transform.parent = grid;
		row.transform.localPosition = Vector3.zero;
		row.transform.localScale = Vector3.one;
		row.name = "BoostItem" + item.id;
		Common.GoSetLabelText(Common.GoFindChild(row, "LabelName"), StaticDataLoader.GetItemeNameByItemId(item.id));
		Common.GoSetLabelText(Common.GoFindChild(row, "LabelNum"), count.ToString());
		int id = item.id;
		// The id is copied to a local so that each row's closure keeps its own value instead of
		// sharing the loop variable.
		UIEventListener.Get(row).onClick = delegate(GameObject go) { OnClickItem(id); };
		mRows[id] = row;
	}

	public void OnClickItem(int item_id)
	{
		// Taps that arrive after closing has begun are ignored.
		if (popupState == ePopupState.CLOSE)
		{
			return;
		}
		mRoulette.SetSelectBoostItem(item_id);
		UpdateView();
	}

	/// <summary>
	/// Deselects every item.
	/// </summary>
	public void OnClickClear()
	{
		mRoulette.SelectBootItemClear(0);
		UpdateView();
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		// Repeat calls stop here, so the roulette is told to finish only once.
		if (popupState == ePopupState.CLOSE)
		{
			return;
		}
		base.Close();
		mRoulette.OnFinishBoostItem();
	}

	private void UpdateView()
	{
		List<Roulette.SelectedBoostItem> selected = mRoulette.GetSelectBoostItem();
		int surpriseRate = 0;
		foreach (KeyValuePair<int, GameObject> row in mRows)
		{
			Common.GoSetActive(Common.GoFindChild(row.Value, "Check"), IsSelected(selected, row.Key));
		}
		if (selected != null)
		{
			foreach (Roulette.SelectedBoostItem item in selected)
			{
				if (item.isSelected && item.category == Constants.ITEM_CATEGORY.Supprize_Ingredient)
				{
					surpriseRate += item.rate;
				}
			}
		}
		// The base amount is a fraction, and item rates are added as percentage points. For
		// example, a base of 0.25 with one selected rate of 10 gives 25 + 10, shown as "35%".
		Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/LabelSurprise"), Mathf.RoundToInt(mRoulette.GetBaseSurpriseAmmount() * 100f + surpriseRate) + "%");
	}

	private static bool IsSelected(List<Roulette.SelectedBoostItem> selected, int item_id)
	{
		if (selected == null)
		{
			return false;
		}
		foreach (Roulette.SelectedBoostItem item in selected)
		{
			if (item.id == item_id)
			{
				return item.isSelected;
			}
		}
		return false;
	}
}
