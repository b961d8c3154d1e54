/*
 * Read-only view of the player's settings and saved state. It covers server address and login
 * mode, control and display preferences, audio volumes, language, texture pack, last positions and
 * session type, authentication id and key, and deferred purchase records. IEditableOptions adds
 * the setters for writers.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools.Map;

namespace Planet.Model.Options
{
	public interface IOptions
	{
		string AkkaServerAddress { get; }
        bool AkkaServerIsLoginGuest { get; }
        bool ApplicationIsStarted { get; }
        bool AutoJump { get; }
		string ChatMessageColor { get; }
		int ChunkletLookRadius { get; }
		string CurrentLanguage { get; }
		float DarkAreaBrightness { get; }
        bool DisableNight { get; }
		bool EnableClouds { get; }
        string FacebookId { get; }
        string FacebookName { get; }
        /// <summary>
        /// FogDistance has no matching setter in IEditableOptions, so writers cannot change it
        /// directly.
        /// </summary>
        int FogDistance { get; }
		int GamesStarted { get; }
        bool HideMovePad { get; }
		bool InvertYAxis { get; }
        bool IsApplicationStartedFirstTime { get; }
        bool IsFlying { get; }
        bool IsLeftHandedMode { get; }
        bool IsMusicEnabled { get; }
        bool IsRated { get; }
        bool IsSoundEnabled { get; }
        bool IsSplitControlMode { get; }
		Vector3i LastMapPosition { get; }
		Vector2i LastPosition { get; }
	    SessionType LastSessionType { get; }
        int LastShownTip { get; }
		bool LockScreenOrientation { get; }
        /// <summary>
        /// MaxChunkletRadius is likewise read-only, unlike ChunkletLookRadius, which
        /// SetChunkletLookRadius can change.
        /// </summary>
        int MaxChunkletRadius { get; }
		float MusicVolume { get; }
		string Nickname { get; }
		string PersistentDataPath { get; }
	    int RateUsPeriod { get; }
        int Skin { get; }
        float SoundVolume { get; }
	    string UniqueIdentifier { get; }
	    TexturePack TexturePack { get; }
        long UserAuthId { get; }
        string UserAuthKey { get; }
	    Dictionary<string, string> DeferredPurchases { get; }
	    List<string> IOSDeferredPurchases { get; }
    }
}
