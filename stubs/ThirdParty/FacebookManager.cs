// Stand-in for the game's Facebook sign-in service (FacebookManager over the Facebook SDK): no one
// is signed in, and Connect fails, unless the host sets up an account (SetUpAccountForTest).
// Answers come at once, through the callback, before the call returns.
using System;
using UnityEngine;

public class FacebookManager
{
    public enum RESULT { OK, ERROR }

    private static FacebookManager instance;

    public static FacebookManager Instance
    {
        get { return instance ?? (instance = new FacebookManager()); }
    }

    // The account this device can sign in with; none by default.
    private string accountId;
    private string accountName;
    private string accountToken;

    // The signed-in session.
    private string userId;
    private string accessToken;

    public bool connected { get; private set; }
    public string facebookName { get; private set; }

    /// <summary>
    /// FOR THE HOST ONLY: sets the Facebook account that Connect signs in (null userId: none) and signs
    /// out, as on a fresh device.
    /// </summary>
    public static void SetUpAccountForTest(string userId, string name, string token)
    {
        Instance.accountId = userId;
        Instance.accountName = name;
        Instance.accountToken = token;
        Instance.Disconnect();
    }

    /// <summary>Signs in; the callback gets OK and the access token, or a failure and its message.</summary>
    public void Connect(Action<RESULT, string> callback)
    {
        if (accountId == null) {
            callback(RESULT.ERROR, "No Facebook account to sign in with.");
            return;
        }
        userId = accountId;
        accessToken = accountToken;
        facebookName = accountName;
        connected = true;
        callback(RESULT.OK, accessToken);
    }

    public void Disconnect()
    {
        connected = false;
        userId = null;
        accessToken = null;
        facebookName = null;
    }

    /// <summary>The signed-in session's token, or null when signed out.</summary>
    public string GetCurrentAccessToken()
    {
        return accessToken;
    }

    /// <summary>The signed-in user's id, or null when signed out.</summary>
    public string GetUserId()
    {
        return userId;
    }

    /// <summary>Answers a blank picture for the account's user id and null for any other id.</summary>
    public void LoadProfilePicture(string id, Action<Sprite> callback)
    {
        callback(id != null && id == accountId ? new Sprite { name = "Profile " + id } : null);
    }
}
