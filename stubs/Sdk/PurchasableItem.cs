// Stand-in for the Unibill SDK's PurchasableItem: the product bought and its store receipt.
public class PurchasableItem
{
    public string Id;
    public string name;
    public string isoCurrencySymbol = "JPY";
    public decimal priceInLocalCurrency;
    public string receipt;

    public PurchasableItem(string id, string receipt)
    {
        Id = id;
        name = id;
        this.receipt = receipt;
    }
}
