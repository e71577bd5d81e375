using System;
using System.Collections.Generic;

/// <summary>
/// ランチボックスのセーブスロット一つ分: the box and its pieces, named by the time of the save.
/// </summary>
[Serializable]
public class LunchboxSlotData
{
	public int slot_id;
	public int box_id;
	public string name;
	public DateTime save_time;
	public List<LunchBoxSaveData.FoodDataRecord> foodObject_list = new List<LunchBoxSaveData.FoodDataRecord>();
}
