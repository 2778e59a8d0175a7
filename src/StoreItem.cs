// One item of the game's store.
[System.Serializable]
public class StoreItem
{
	public string productID;
	public bool SaleItemValid = false;
	public string PriceString = string.Empty;
	public string currencySymbol = string.Empty;
	public int quantityBought = 0;
}
