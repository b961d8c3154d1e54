/*
 * Login returns void, so its outcome is observed through three argument-less events (failed,
 * succeeded, already logged in) or the IsLoggedIn flag. The remaining methods post a Texture2D
 * with a message, log out and invite friends.
 */
namespace Planet.Service.Facebook
{
    using System;

    using UnityEngine;

    public interface IFacebookService
    {
        event Action FacebookLoginFailed;
        event Action FacebookLoginSucceeded;
        event Action FacebookAlreadyLogin;
        void Login();
        bool IsLoggedIn { get;}
        void PostScreenshotToFacebook(Texture2D texture, string message);
        void Logout();
        void InviteFriends();
    }
}
