/*
 * Turns the static FB calls into an instance with events. Login checks the SDK first and raises
 * FacebookAlreadyLogin instead of starting a second login; otherwise FB.Login hands its result to
 * OnLogin, which raises the failure or the success event. Posting a picture and inviting friends
 * report only to the log.
 */
namespace Planet.Service.Facebook
{
    using System;

    using Planet.Enums;
    using Planet.Service.Options;

    using UnityEngine;

    using Logger = Planet.Tools.Logger;

    /// <summary>
    /// The game's side of the Facebook SDK: a successful login saves the user's id and name in the
    /// options before FacebookLoginSucceeded is raised, so handlers can read them.
    /// </summary>
    public class FacebookService : IFacebookService
    {
        private readonly IOptionsService _optionsService;

        public FacebookService(IOptionsService optionsService)
        {
            _optionsService = optionsService;
        }

        public event Action FacebookLoginFailed;
        public event Action FacebookLoginSucceeded;
        public event Action FacebookAlreadyLogin;

        /// <summary>
        /// Read from the SDK on every call, so it follows logins and logouts made elsewhere.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        public void Login()
        {
            if (FB.IsLoggedIn)
            {
                // The return keeps FB.Login from running while a session already exists.
                Raise(FacebookAlreadyLogin);
                return;
            }
            FB.Login(OnLogin);
        }

        public void Logout()
        {
            FB.Logout();
        }

        public void PostScreenshotToFacebook(Texture2D texture, string message)
        {
            FB.PostPicture(texture, message, posted => Log("Screenshot posted: " + posted));
        }

        public void InviteFriends()
        {
            FB.InviteFriends(LangResources.Common.InviteFriends, sent => Log("Friends invited: " + sent));
        }

        /// <summary>
        /// Each result is logged before the branch, failures included.
        /// </summary>
        private void OnLogin(bool loggedIn)
        {
            Log("Login: " + loggedIn);
            if (!loggedIn)
            {
                Raise(FacebookLoginFailed);
                return;
            }
            _optionsService.SetFacebookId(FB.UserId);
            _optionsService.SetFacebookName(FB.UserName);
            Raise(FacebookLoginSucceeded);
        }

        private static void Log(string message)
        {
            Logger.Log(Logger.LogComponents.Network, "Facebook: " + message);
        }

        /// <summary>
        /// A null handler means no subscribers, so the call is skipped.
        /// </summary>
        private static void Raise(Action handler)
        {
            if (handler != null)
                handler();
        }
    }
}
