/// <summary>
/// One chat pack; PriceType 0 is coins and 1 gems, and a Price of 0 means it is owned from the
/// start. IsPurchased is filled from the prefs when the chat market opens.
/// </summary>
public class mChat
{
	private int _chatPackID;
	private string _title;
	private int _priceType;
	private int _price;
	private string[] _messages;
	private bool _isPurchased;

	public int ChatPackID {
		get { return _chatPackID; }
		set { _chatPackID = value; }
	}

	public string Title {
		get { return _title; }
		set { _title = value; }
	}

	public int PriceType {
		get { return _priceType; }
		set { _priceType = value; }
	}

	public int Price {
		get { return _price; }
		set { _price = value; }
	}

	public string[] Messages {
		get { return _messages; }
		set { _messages = value; }
	}

	public bool IsPurchased {
		get { return _isPurchased; }
		set { _isPurchased = value; }
	}
}
