/// <summary>
/// A store receipt sent for validation and kept as the pending purchase; PurchasePrice is in
/// hundredths of the currency.
/// </summary>
public class mStoreRecipt
{
	private string _receipt;
	private string _signature;
	private string _currencyCode;
	private uint _purchasePrice;
	private string _productID;

	public string Receipt {
		get { return _receipt; }
		set { _receipt = value; }
	}

	public string Signature {
		get { return _signature; }
		set { _signature = value; }
	}

	public string CurrencyCode {
		get { return _currencyCode; }
		set { _currencyCode = value; }
	}

	public uint PurchasePrice {
		get { return _purchasePrice; }
		set { _purchasePrice = value; }
	}

	public string ProductID {
		get { return _productID; }
		set { _productID = value; }
	}
}
