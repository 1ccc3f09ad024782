// Stand-in for the Facebook SDK (Facebook.Unity): Init calls back; login is cancelled unless a test's own call
// signed a user in (FB.TestSignIn), whose /me data FB.API then returns as JSON. Answers come in the loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
    }

    public static class FB
    {
        static string userId, userName, pictureUrl;

        public static bool IsLoggedIn { get; private set; }

        /// <summary>Stand-in-only: a test's own call signs this user in on the device, so the next login succeeds.
        /// A null id signs the user out.</summary>
        public static void TestSignIn(string id, string name, string pictureUrl)
        {
            userId = id;
            userName = name;
            FB.pictureUrl = pictureUrl;
            if (id == null) IsLoggedIn = false;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            InLoop.Post(() => onInitComplete?.Invoke());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            InLoop.Post(() =>
            {
                IsLoggedIn = userId != null;
                callback?.Invoke(new Result { Cancelled = !IsLoggedIn, RawResult = IsLoggedIn ? "{}" : "{\"cancelled\":true}" });
            });
        }

        /// <summary>Answers "/me?fields=..." with the fields asked for that the signed-in user has.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            InLoop.Post(() =>
            {
                var result = new Result();
                string path = query.Split('?')[0];
                if (!IsLoggedIn) result.Error = "Not logged in";
                else if (path != "/me" && path != "me") result.Error = "Unsupported path " + path;
                else result.RawResult = JsonSerializer.Serialize(Me(query));
                callback?.Invoke(result);
            });
        }

        static Dictionary<string, object> Me(string query)
        {
            int at = query.IndexOf("fields=", StringComparison.Ordinal);
            var fields = at < 0 ? new[] { "id", "name" }
                : query.Substring(at + 7).Split('&')[0].Split(',').Select(f => f.Split('.')[0]).ToArray();
            var me = new Dictionary<string, object>();
            foreach (var field in fields)
            {
                if (field == "id") me["id"] = userId;
                else if (field == "name" && userName != null) me["name"] = userName;
                else if (field == "first_name" && userName != null) me["first_name"] = userName.Split(' ')[0];
                else if (field == "picture" && pictureUrl != null)
                    me["picture"] = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = pictureUrl } };
            }
            return me;
        }
    }
}
