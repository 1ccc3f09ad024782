/*
 * Signs the device in to PlayFab and checks Google Play purchases. Open starts the login, using
 * the device's unique identifier as a custom ID and creating the account if needed. Success and
 * failure both mark login as finished and let cGame complete loading. Purchase checks run only
 * while the client is logged in, and the result is passed back to cInappHelper.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class cPlayfabServer : Singleton<cPlayfabServer>
{
    /// <summary>
    /// This flag becomes true after any login attempt, including a failed one. IsUserLoggedIn asks
    /// the SDK instead of reading this flag.
    /// </summary>
    public bool loginCompleted = false;

	public void Open ()
	{
		SignInUser ();
	}

	public void Close ()
	{
	}

	public void SignInUser ()
	{
		PlayFabClientAPI.LoginWithCustomID (new LoginWithCustomIDRequest {TitleId = kPlayfabServer.kTitleID, CreateAccount = true, CustomId = SystemInfo.deviceUniqueIdentifier}, LoginSuccessCallback, LoginErrorCallback, null);
	}

	void LoginSuccessCallback (LoginResult result)
	{
		loginCompleted = true;
        Singleton<cGame>.Instance.LoadingCompleted();
	}

	void LoginErrorCallback (PlayFabError error)
	{
        // A failed login still ends loading, so the game goes on without a session.
        loginCompleted = true;
        Singleton<cGame>.Instance.LoadingCompleted();
	}

	public bool IsUserLoggedIn()
	{
		return PlayFabClientAPI.IsClientLoggedIn();
	}

	public void ValidateIAP (mStoreRecipt product)
	{
		ValidateGooglePlayPurchaseRequest request = new ValidateGooglePlayPurchaseRequest ();
		request.ReceiptJson = product.Receipt;
		request.Signature = product.Signature;
		request.CurrencyCode = product.CurrencyCode;
		request.PurchasePrice = product.PurchasePrice;

		// When the client is not logged in, no request is sent and no callback runs. The product
		// rides along as custom data for the success callback.
		if (PlayFabClientAPI.IsClientLoggedIn ()) {
			PlayFabClientAPI.ValidateGooglePlayPurchase (request, ValidateIAPSuccessCallback, ValidateIAPErrorCallback, product);
		}
	}

	void ValidateIAPSuccessCallback (ValidateGooglePlayPurchaseResult result)
	{
		mStoreRecipt product = (mStoreRecipt) result.CustomData;
		Singleton<cInappHelper>.Instance.PurchaseSuccess (product);
	}

	void ValidateIAPErrorCallback (PlayFabError error)
	{
		// Only these four error codes report a failed purchase. Any other error leaves
		// cInappHelper without a callback.
		if(error.Error == PlayFabErrorCode.InvalidParams 
			||error.Error == PlayFabErrorCode.ReceiptAlreadyUsed
			||error.Error == PlayFabErrorCode.InvalidReceipt
			||error.Error == PlayFabErrorCode.ReceiptCancelled)
		Singleton<cInappHelper>.Instance.PurchaseFailed(error.ErrorMessage);
	}

}
