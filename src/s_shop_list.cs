/*
 * Asset table of serialized shop records whose fields (id, category, open_id, open_num,
 * open_explain, image_id, price, pay_type) are all integers.
 */
using System;
using UnityEngine;

public class s_shop_list : ScriptableObject
{
	public Record[] records;

	[Serializable]
	public class Record
	{
        public int id;
        public int category;
        public int open_id;
        public int open_num;
        public int open_explain;
        public int image_id;
        public int price;
        public int pay_type;
	}
}
