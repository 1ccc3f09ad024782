/// <summary>
/// One coin or gem pack of the economy sheet; BundleName is the store's product id.
/// </summary>
public class mInapp
{
	private int _iD;
	private int _amount;
	private string _title;
	private string _bundleName;
	private IAPBannerType _bannerType;
	/// <summary>
	/// cInappHelper.Open casts this to the store's ProductType through its int value, so each
	/// member's number must match the store enum member of the same meaning.
	/// </summary>
	private IAPProductType _productType;
	/// <summary>
	/// PurchaseSuccess grants coins only for InappType.Coins; any other value grants gems.
	/// </summary>
	private InappType _iAPType;
	private float _price;

	public int ID {
		get { return _iD; }
		set { _iD = value; }
	}

	public int Amount {
		get { return _amount; }
		set { _amount = value; }
	}

	public string Title {
		get { return _title; }
		set { _title = value; }
	}

	public string BundleName {
		get { return _bundleName; }
		// GetPack takes the first exact match, with coin packs searched before gem packs, so a
		// name used twice always resolves to the coin pack.
		set { _bundleName = value; }
	}

	public IAPBannerType BannerType {
		get { return _bannerType; }
		set { _bannerType = value; }
	}

	public IAPProductType ProductType {
		get { return _productType; }
		set { _productType = value; }
	}

	public InappType IAPType {
		get { return _iAPType; }
		set { _iAPType = value; }
	}

	/// <summary>
	/// Passed unchanged to analytics along with the receipt when the pack is granted.
	/// </summary>
	public float Price {
		get { return _price; }
		set { _price = value; }
	}
}
