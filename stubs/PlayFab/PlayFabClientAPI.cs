// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): sign-in by custom id, and Google Play
// receipt validation that accepts only receipts the store stand-in issued for a paid purchase. Answers come in the loop.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab.ClientModels;
using UnityEngine.Purchasing;

namespace PlayFab
{
    public enum PlayFabErrorCode { InvalidParams, NotAuthenticated, ReceiptAlreadyUsed, InvalidReceipt, ReceiptCancelled }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        static string playFabId;
        static readonly HashSet<string> usedReceipts = new HashSet<string>();

        /// <summary>Calls back with a PlayFabId made from the custom id (the same id gives the same player).</summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback,
            Action<PlayFabError> errorCallback, object customData = null)
        {
            InLoop.Post(() =>
            {
                // TitleId and CreateAccount are ignored in this stub, so any non-empty custom id
                // signs in, whereas PlayFab answers AccountNotFound when CreateAccount is not true
                // and no account has that id.
                if (string.IsNullOrEmpty(request.CustomId))
                {
                    errorCallback?.Invoke(new PlayFabError { Error = PlayFabErrorCode.InvalidParams, ErrorMessage = "CustomId is required" });
                    return;
                }
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(request.CustomId));
                // The id is sixteen hex digits taken from a hash of the custom id, whereas PlayFab
                // assigns the id on its server.
                playFabId = Convert.ToHexString(hash, 0, 8);
                resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId });
            });
        }

        public static bool IsClientLoggedIn() => playFabId != null;

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request,
            Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            InLoop.Post(() =>
            {
                PlayFabError error = null;
                if (playFabId == null)
                    error = new PlayFabError { Error = PlayFabErrorCode.NotAuthenticated, ErrorMessage = "Not logged in" };
                else if (string.IsNullOrEmpty(request.ReceiptJson) || string.IsNullOrEmpty(request.Signature))
                    error = new PlayFabError { Error = PlayFabErrorCode.InvalidParams, ErrorMessage = "ReceiptJson and Signature are required" };
                else if (!StoreReceipts.IsIssued(request.ReceiptJson, request.Signature))
                    error = new PlayFabError { Error = PlayFabErrorCode.InvalidReceipt, ErrorMessage = "Receipt is not valid" };
                else if (!usedReceipts.Add(request.ReceiptJson))
                    error = new PlayFabError { Error = PlayFabErrorCode.ReceiptAlreadyUsed, ErrorMessage = "Receipt already used" };

                if (error != null) errorCallback?.Invoke(error);
                else resultCallback?.Invoke(new ValidateGooglePlayPurchaseResult { CustomData = customData });
            });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public bool? CreateAccount;
        public string CustomId;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class ValidateGooglePlayPurchaseResult
    {
        public object CustomData;
    }
}
