// Stand-in for the Facebook SDK for Unity (FB, FBResult, HttpMethod; sign-in is not rebuilt): signs in a local user when asked and reports each post as done.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Login sets the static sign-in state and Logout clears it; Post answers each API call from that
/// state, with a numbered post id while signed in and an error otherwise.
/// </summary>
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    static int posts;

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }
    public static DateTime AccessTokenExpiresAt { get; private set; }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        if (onInitComplete != null) onInitComplete();
    }

    // The local user: a stable id made from this machine's user name, the same on every run.
    public static void Login(string scope, FacebookDelegate callback = null)
    {
        uint hash = 2166136261;
        foreach (char c in Environment.UserName) hash = (hash ^ c) * 16777619;
        UserId = (100000000000000L + hash).ToString();
        AccessToken = "local-" + UserId;
        AccessTokenExpiresAt = DateTime.UtcNow.AddDays(60);
        IsLoggedIn = true;
        Debug.Log("FB: signed in local user " + UserId + " (" + scope + ")");
        if (callback != null)
            callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}"));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = AccessToken = null;
        AccessTokenExpiresAt = DateTime.MinValue;
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
    {
        // Method and formData are ignored and nothing is sent, unlike the SDK, which sends both
        // with a Graph API request.
        Post(query, callback);
    }

    public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, WWWForm formData)
    {
        Post(query, callback);
    }

    static void Post(string query, FacebookDelegate callback)
    {
        FBResult result = IsLoggedIn ? new FBResult("{\"id\":\"" + UserId + "_" + (++posts) + "\"}")
            : new FBResult(null, "An active access token must be used to query information about the current user.");
        Debug.Log("FB: " + query + " -> " + (result.Error ?? result.Text));
        if (callback != null) callback(result);
    }
}

namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
    // FacebookManager imports this namespace but calls nothing in it.
    internal static class Json { }
}
