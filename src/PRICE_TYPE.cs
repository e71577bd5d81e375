/// <summary>
/// s_shop_list.pay_type: 0 pays GP, 1 pays gold GP (paid currency).
/// </summary>
public enum PRICE_TYPE
{
	GP = 0,
	GOLD_GP = 1,
}
