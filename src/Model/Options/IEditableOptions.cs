/*
 * Extends the read-only IOptions with a setter for each writable setting. Code that only reads
 * settings can depend on IOptions, while code that edits them takes this wider interface.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools.Map;

namespace Planet.Model.Options
{
	public interface IEditableOptions : IOptions
	{
        void SetAkkaServerAddress(string value);
        void SetAkkaServerIsLoginGuest(bool value);
        void SetApplicationIsStarted(bool value);
        void SetAutoJump(bool value);
        void SetChatMessageColor(string value);
        void SetChunkletLookRadius(int value);
        void SetDarkAreaBrightness(float value);
        void SetDisableNight(bool value);
        void SetEnableClouds(bool value);
	    void SetFacebookId(string facebookId);
        void SetFacebookName(string facebookName);
		void SetGamesStarted(int value);
        void SetHideMovePad(bool value);
        void SetInvertYAxis(bool value);
        void SetIsApplicationStartedFirstTime(bool value);
        void SetIsFlying(bool value);
        void SetIsLeftHandedMode(bool value);
        void SetIsRated(bool value);
        void SetIsSplitControlMode(bool value);
        void SetLanguage(string value);
        /// <summary>
        /// SetLastMapPosition takes a 3D integer position, while SetLastPosition takes a 2D one.
        /// </summary>
        void SetLastMapPosition(Vector3i position);
        void SetLastPosition(Vector2i position);
        void SetLastSessionType(SessionType sessionType);
        void SetLastShownTip(int value);
        void SetLockScreenOrientation(bool value);
        /// <summary>
        /// FogDistance, IsMusicEnabled, IsSoundEnabled and MaxChunkletRadius from IOptions have no
        /// setter here.
        /// </summary>
        void SetMusicVolume(float value);
        void SetNickname(string value);
        void SetPersistentDataPath(string value);
        void SetRateUsPeriod(int value);
        void SetSkin(int value);
        void SetSoundVolume(float value);
	    void SetUniqueIdentifier(string id);
	    void SetTexturePack(TexturePack texturePack);
	    void SetUserAuthId(long value);
        void SetUserAuthKey(string value);
        /// <summary>
        /// Deferred purchases are stored as a string-to-string dictionary, and the iOS ones as a
        /// list of strings.
        /// </summary>
        void SetDeferredPurchases(Dictionary<string, string> value);
        void SetIOSDeferredPurchases(List<string> value);
    }
}
