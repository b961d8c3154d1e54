/*
 * Gathers shared fixed values: the default skin pack and object names, the server host, port and
 * socket timeouts, the reconnect limit, the minimum chunklet radius and a float epsilon. Nested
 * classes group the string keys for saved preferences, the sheet names, and slash-separated scene
 * paths under UI Root. Most members are const, so their values are copied into the calling code
 * when it compiles. RateUsPeriod and Prefs.TexturePack are static fields instead, so they can be
 * reassigned at run time.
 */
using UnityEngine;

namespace Planet.Enums
{
	/// <summary>
	/// An ordinary class that holds only const and static members, so no code needs an instance of
	/// it.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// Имя скин пака по умолчанию
		/// </summary>
		public const string DefaultSkinPackName = "Default";
		public const string ScriptsGOName = "Scripts";
		public const bool FogEnabled = true;

		/// <summary>
		/// Unlike the members around it, RateUsPeriod is a mutable static. Any code may change it
		/// at run time, and every reader sees the new value. A Prefs key with the same name also
		/// exists.
		/// </summary>
		public static int RateUsPeriod = 10;
		/// <summary>
		/// This is a number, while Prefs.BuildNumber is a key string with the same name.
		/// </summary>
		public const int BuildNumber = 17;
		
		public const int AkkaServerPort = 443;
		public const string AkkaServerDefaultHost = "planet.briritec.com";
		
		public const int ReceiveTimeout = 0;
		public const int ConnectTimeout = 10000;
		public const int SendTimeout = 5000;
		
		public const int MaxReconnectAttemptsCount = 6;
		
		public const int MinChunkletRadius = 2;
		public const float EpsilonFloat = 0.001f;
		
		public const string ProblemReportServerUrl = "http://problemreports.linuxdev.briritec.com";

		#region Prefs

		/// <summary>
		/// The text of each key, not the constant's name, identifies an entry. That is why
		/// AkkaServerAddress keeps the text AkkaServerAdres and IsStartedFirstTime holds
		/// StartedFirstTime. Changing the text breaks the match with entries that were written
		/// under the old text.
		/// </summary>
		public class Prefs
		{
			public const string AdsShowPref               = "AdsShow";
			public const string AkkaServerAddress         = "AkkaServerAdres";
			public const string AkkaServerAuthId           = "AkkaServerAuthId";
			public const string AkkaServerAuthKey          = "AkkaServerAuthKey";
			public const string AkkaServerIsLoginGuest     = "AkkaServerLoginGuest";
			public const string ApplicationIsStarted       = "ApplicationIsStarted";
			public const string Autojump                   = "Autojump";
			public const string BuildNumber                = "BuildNumber";
			public const string ChatMessageColor           = "ChatMessageColor";
			public const string ChunkLoadRadiusPref        = "ChunkLoadRadius";
			public const string CreativeGamesMoved         = "CreativeGamesMoved";
			public const string DarkAreaBrightness         = "DarkAreaBrightness";
			public const string EnableSkies				   = "EnableSkies";
			public const string FPSPref                    = "FPS";
			public const string GamesStarted               = "GamesStarted";
			public const string HideMovePad                = "HideMovePad";
			public const string HotKeysPref                = "HotKeys";
			public const string InvertYAxisPref            = "InvertYAxis";
			public const string IsFlying                   = "IsFlying";
			public const string IsStartedFirstTime         = "StartedFirstTime";
			public const string LastMapPositionX           = "LastMapPositionX";
			public const string LastMapPositionY           = "LastMapPositionY";
			public const string LastPositionX              = "LastPositionX";
			public const string LastPositionZ              = "LastPositionZ";
			public const string LastShownTip               = "LastShownTip";
			public const string LeftHandedMode             = "LeftHandedMode";
			public const string MusicValuePref             = "MusicValue";
			public const string PlayerNamePref             = "PlayerName";
			/// <summary>
			/// Debug builds only: where problem reports go instead of ProblemReportServerUrl.
			/// </summary>
			public const string ProblemReportServerUrl     = "ProblemReportServerUrl";
			public const string RateUsPeriod               = "RateUsPeriod";
			public const string Rated                      = "Rated";
			public const string SkinPref                   = "Skin";
			public const string SkinPackPref               = "SkinPack";
			/// <summary>
			/// TexturePack is static rather than const, so it can't appear in switch cases or
			/// attribute arguments, and it can be reassigned.
			/// </summary>
			public static string TexturePack               = "TexturePack";
			public const string SoundValuePref             = "SoundValue";
			public const string FacebookIdKey              = "FacebookIdKey";
			public const string FacebookNameKey            = "FacebookNameKey";
			public const string LastSessionType            = "LastSessionType";
			public const string SplitControlsMode          = "SplitControlsMode";
			public const string EulaAccepted			   = "EulaAccepted";
			public const string LockScreenOrientation	   = "LockScreenOrientation";
			public const string Language				   = "Language";
			public const string UniqueIdentifier		   = "UniqueIdentifier";
			public const string DisableNight			   = "DisableNight";
			public const string DeferredPurchasesPref	   = "DeferredPurchases";
			public const string IOSDeferredPurchasesPref	= "IOSDeferredPurchases";
		}
		#endregion

		#region SheetNames

		/// <summary>
		/// Each constant's text is the same as its name.
		/// </summary>
		public class SheetNames
		{
			public const string ActionErrors = "ActionErrors";
			public const string Blocks = "Blocks";
			public const string Common = "Common";
			public const string Errors = "Errors";
			public const string Game = "Game";
			public const string Items = "Items";
			public const string MainMenu = "MainMenu";
			public const string Messages = "Messages";
			public const string OnlineHelpWindow = "OnlineHelpWindow";
			public const string Options = "Options";
			public const string Potions = "Potions";
			public const string Tips = "Tips";
			public const string Windows = "Windows";
			public const string Store = "Store";
			public const string Skins = "Skins";
		}

		#endregion

		#region Uniject
		/// <summary>
		/// The paths are slash-separated and start from the UI Root object. UiRootToolbox sits
		/// under Game even though its name leaves out that level.
		/// </summary>
		public static class Uniject
		{
			public const string UiRoot =                   "UI Root";
			public const string UiRootGame =               "UI Root/Game";
			public const string UiRootGameControls =       "UI Root/Game/Controls";
			public const string UiRootGameHUD =            "UI Root/Game/HUD";
			public const string UiRootGameWindows =        "UI Root/Game/Windows";
			public const string UiRootMainMenu =           "UI Root/MainMenu";
			public const string UiRootModalWindowsPanel =  "UI Root/ModalWindowsPanel";
			public const string UiRootShared =             "UI Root/Shared";
			public const string UiRootToolbox =            "UI Root/Game/Toolbox";
		}
		#endregion
	}
}
