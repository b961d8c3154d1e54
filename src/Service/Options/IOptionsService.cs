/*
 * Exposes the current IOptions together with one setter per stored option, plus Save, Reset,
 * DeletePref and LogOut as separate calls. ChangeSkin and ChangeNickname report through the four
 * events at the top. Their success events carry no arguments, unlike IProcessEventService's
 * ChangeNicknameSucceeded, which carries a string, so listeners read Options afterwards.
 */
namespace Planet.Service.Options
{
    using System;
    using System.Collections.Generic;

    using Enums;

    using Model.Options;

    using protocol;

    using Tools.Map;
    using Model;

    public interface IOptionsService
    {
        event Action<ActionError> ChangeNicknameFailed;

        event Action ChangeNicknameSucceeded;

        event Action<ActionError> ChangeSkinFailed;

        event Action ChangeSkinSucceeded;

        IOptions Options { get; }

        void DeletePref(string key);

        void LogOut();

        void Reset();

        void Save();

        void SetAkkaServerAddress(string value);

        void SetAkkaServerIsLoginGuest(bool value);

        void SetApplicationIsStarted(bool value);

        void SetAutoJump(bool value);

        void SetChatMessageColor(string value);

        void SetChunkletLookRadius(int value);

        /// <summary>
        /// ILightCalculationService.SetLightCoef takes a float parameter named darkAreaBrightness
        /// of the same kind.
        /// </summary>
        void SetDarkAreaBrightness(float value);

        /// <summary>
        /// Takes a string-to-string dictionary, while the iOS variant below takes a plain string
        /// list.
        /// </summary>
        void SetDeferredPurchases(Dictionary<string, string> value);

        void SetDisableNight(bool value);

        void SetEnableClouds(bool value);

        void SetFacebookId(string facebookId);

        void SetFacebookName(string facebookName);

        void SetGamesStarted(int value);

        void SetHideMovePad(bool value);

        void SetInvertYAxis(bool value);

        void SetIOSDeferredPurchases(List<string> value);

        void SetIsApplicationStartedFirstTime(bool value);

        void SetIsFlying(bool value);

        void SetIsLeftHandedMode(bool value);

        void SetIsRated(bool value);

        void SetIsSplitControlMode(bool value);

        void SetLanguage(string value);

        void SetLastMapPosition(Vector3i position);

        /// <summary>
        /// Takes a Vector2i, while SetLastMapPosition above takes a Vector3i.
        /// </summary>
        void SetLastPosition(Vector2i position);

        void SetLastSessionType(SessionType sessionType);

        void SetLastShownTip(int value);

        void SetLockScreenOrientation(bool value);

        void SetMusicVolume(float value);

        void SetNickname(string value);

        void SetPersistentDataPath(string value);

        void SetRateUsPeriod(int value);

        /// <summary>
        /// Takes no argument, unlike ChangeSkin, which takes an int skin id.
        /// </summary>
        void SetSkin();

        void SetSoundVolume(float value);

        void SetUserAuthId(long value);

        void SetUserAuthKey(string value);
        
        void ChangeSkin(int skinId);

        /// <summary>
        /// Takes the pUserAccountInfo type carried by IProcessEventService's UserAccountUpdated and
        /// LoginSucceeded events.
        /// </summary>
        void UpdateUserInfo(pUserAccountInfo userAccountInfo);
        
        void ChangeNickname(string username);
      
        void SetTexturePack(TexturePack texturePack);
    }
}
