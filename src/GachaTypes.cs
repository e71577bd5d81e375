/*
 * Plain data holders for the gacha feature: the price-type enum, a course list, per-item
 * descriptions and draw results. The gacha popups read these, and the user's stored gacha results
 * hold them.
 */
using System;
using System.Collections.Generic;

public class GachaTypes {
    /// <summary>
    /// Values are explicit. PopupGachaResult.Init offers no further draw for any type other than
    /// FREE, GP or GOLD, ADVERTISING included.
    /// </summary>
    public enum eGachaPriceType {
        FREE = 1,
        GP = 2,
        GOLD = 3,
        ADVERTISING = 4
    }

    // ガチャ情報
    public class GachaInfo {
        public bool bPopupAdvertising = false;

        public List<GachaCourseInfo> gachaCourseInfos = new List<GachaCourseInfo>();
    }

    // ガチャコース情報
    public class GachaCourseInfo {
        public int course_id;
        public string course_name;
        public string prefab_name;
        public string info;
        public int free_num;
        public int price_gp;
        public int price_gold_egg;
        public DateTime start_date;
        public DateTime end_date;
        /// <summary>
        /// The result popup offers another GP draw only while this is above zero. The continue
        /// popup prints it in its remaining-count label.
        /// </summary>
        public int gp_rest;
    }

    // コースアイテムの情報
    public class CourseItemData {
        public string item_name;
        public string info;
    }

    // ガチャ結果
    public class GachaResultData {
        public string track_number = "0";
        /// <summary>
        /// The result popup reads only the first item. With an empty list it falls back to item id
        /// 0 and count 0.
        /// </summary>
        public List<Item> items = new List<Item>();
        public int performance;
        /// <summary>
        /// Only a value of exactly 1 selects the Good layout in the result popup.
        /// </summary>
        public int win_flag;

        public class Item {
            public int item_id;
            public int value;
        }
    }
}
