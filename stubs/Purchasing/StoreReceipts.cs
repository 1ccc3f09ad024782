// Stand-in for the store's receipt signing (UnityEngine.Purchasing on Google Play): the receipts the store stand-in
// issued for paid purchases, which the PlayFab stand-in's validation accepts and nothing else.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Purchasing;

internal static class StoreReceipts
{
    static readonly byte[] key = RandomNumberGenerator.GetBytes(32);
    static readonly Dictionary<string, string> issued = new Dictionary<string, string>();
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static int orders;

    /// <summary>Gives the product a receipt as the engine's purchasing module writes one:
    /// {"Store":"GooglePlay","TransactionID":..,"Payload":"{\"json\":\"<purchase data>\",\"signature\":\"<base64>\"}"}.</summary>
    internal static void Issue(Product product)
    {
        string token = Guid.NewGuid().ToString("N");
        string json = JsonSerializer.Serialize(new Dictionary<string, object>
        {
            ["orderId"] = "GPA.0000-0000-0000-" + (++orders).ToString("D5"),
            ["productId"] = product.definition.id,
            ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            ["purchaseState"] = 0,
            ["purchaseToken"] = token,
        }, options);
        string signature = Convert.ToBase64String(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(json)));
        issued[json] = signature;
        string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = signature }, options);
        product.transactionID = token;
        product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
        {
            ["Store"] = "GooglePlay", ["TransactionID"] = token, ["Payload"] = payload,
        }, options);
    }

    internal static bool IsIssued(string json, string signature) =>
        json != null && issued.TryGetValue(json, out var s) && s == signature;
}
