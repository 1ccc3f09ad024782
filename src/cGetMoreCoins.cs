using UnityEngine;

/// <summary>
/// The out-of-coins dialog: yes leads to the coins market (through cMainHud, which knows the
/// screen it is opened from), no only closes it.
/// </summary>
public class cGetMoreCoins : Singleton<cGetMoreCoins>
{
	public void Open(string title, string message)
	{
		Singleton<cCommonDialog>.Instance.ShowConfirmationDialog(title, message, GetCoinsClicked, null);
	}

	public void GetCoinsClicked()
	{
		Singleton<cMainHud>.Instance.CoinsMarketPressed();
	}
}
