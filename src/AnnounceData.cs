/// <summary>
/// Plain data carried into announcement popups: display text and sprite, shop price details, and a
/// category-plus-id reference.
/// </summary>
public class AnnounceBase
{
	public string name;
	public string spriteName;
	public string explain;
}

public class AnnounceShop : AnnounceBase
{
	public PRICE_TYPE priceType;
	public int gp;
}

public class AnnounceData
{
	public Constants.eAnnounceCategory category;
	public int id;
}
