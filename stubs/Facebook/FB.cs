// Stand-in for the Facebook SDK (FB): local sign-in, picture posts and friend invites, recorded. See README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook sign-in without Facebook. <see cref="Login"/> signs in the local user named by the
/// saved preferences "FB.UserId" and "FB.UserName"; with no "FB.UserId" set, the login is
/// refused. Posts and invites are kept in <see cref="Posts"/> and <see cref="Invites"/>.
/// Every callback is called before the method returns.
/// </summary>
public static class FB
{
    /// <summary>The pictures posted, each with its caption.</summary>
    public static readonly List<KeyValuePair<Texture2D, string>> Posts = new List<KeyValuePair<Texture2D, string>>();

    /// <summary>The messages of the friend invites sent.</summary>
    public static readonly List<string> Invites = new List<string>();

    public static bool IsLoggedIn { get; private set; }

    /// <summary>The signed-in user's id, or null.</summary>
    public static string UserId { get; private set; }

    /// <summary>The signed-in user's display name, or null.</summary>
    public static string UserName { get; private set; }

    /// <summary>A token for the signed-in user ("local-" and the id), or null.</summary>
    public static string AccessToken { get; private set; }

    /// <summary>Signs in the user from the preferences; <paramref name="callback"/> gets whether it worked.</summary>
    public static void Login(Action<bool> callback)
    {
        string id = PlayerPrefs.GetString("FB.UserId", "");
        if (id.Length > 0)
        {
            IsLoggedIn = true;
            UserId = id;
            UserName = PlayerPrefs.GetString("FB.UserName", id);
            AccessToken = "local-" + id;
        }
        callback(IsLoggedIn);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = UserName = AccessToken = null;
    }

    /// <summary>Posts a picture with a caption on the user's wall; refused when nobody is signed in.</summary>
    public static void PostPicture(Texture2D picture, string caption, Action<bool> callback)
    {
        if (IsLoggedIn)
        {
            Posts.Add(new KeyValuePair<Texture2D, string>(picture, caption));
        }
        callback(IsLoggedIn);
    }

    /// <summary>Invites the user's friends to the game; refused when nobody is signed in.</summary>
    public static void InviteFriends(string message, Action<bool> callback)
    {
        if (IsLoggedIn)
        {
            Invites.Add(message);
        }
        callback(IsLoggedIn);
    }
}
