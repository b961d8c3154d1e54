/*
 * Keeps the game's settings in two places at once: an IEditableOptions object that the rest of the
 * game reads through Options, and Unity PlayerPrefs, which outlast a restart. Each public setter
 * updates the options object and writes the matching PlayerPrefs key; Initialize, run from the
 * constructor, Reset and DeletePref, reads every key back with its default and then runs a
 * one-time upgrade step. Skin and nickname changes are sent through IProcessActionService and
 * finish when IProcessEventService answers, while the account's Updated event copies its name and
 * skin into the options. Setters never call Save themselves.
 */
using Planet.Service.Network;
using Planet.Service.Skin;
using UnityEngine;
using Logger = Planet.Tools.Logger;
using System;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.Map;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using protocol;
using System.Globalization;

namespace Planet.Service.Options
{
    public class OptionsService : IOptionsService
    {
        public event Action ChangeSkinSucceeded;
        public event Action<ActionError> ChangeSkinFailed;
        public event Action ChangeNicknameSucceeded;
        public event Action<ActionError> ChangeNicknameFailed;

        /// <summary>
        /// Rate-us period used as the stored default once the upgrade step in Initialize has run;
        /// that step writes FirstTimeRateUsPeriod instead.
        /// </summary>
        public const int NextTimeRateUsPeriod = 10;

        private const int FirstTimeRateUsPeriod = 5;

        /// <summary>
        /// Base host name; Host puts a local prefix in front of it whenever it contains a dot.
        /// </summary>
        private const string debugServer = "game-server.example";

        private readonly IProcessActionService _processActionService;
        private readonly IProcessEventService _processEventService;
        private readonly ISkinService _skinService;

        private readonly IEditableOptions _options;
        /// <summary>
        /// Upgrade marker read from the "BuildNumber" key; any value below 17, including the 0 of a
        /// fresh install, triggers the upgrade step in Initialize.
        /// </summary>
        private int _buildNumber;
        private readonly IAccount _account;

        private static string Host
        {
            get
            {
                // With a prefix P from Tools.GetLocalPrefix() this yields "P.game-server.example";
                // a name without a dot is returned unchanged.
                return debugServer.Contains(".") ? string.Format("{0}.{1}", Tools.Tools.GetLocalPrefix(), debugServer) : debugServer;
            }
        }

        public OptionsService(IOptions options, IProcessActionService processActionService, IProcessEventService processEventService, ISkinService skinService, IAccount account)
        {
            _processActionService = processActionService;
            _processEventService = processEventService;
            _skinService = skinService;
            // The cast throws InvalidCastException if the given instance does not also implement
            // IEditableOptions, since every setter needs the editable interface.
            _options = (IEditableOptions)options;
            _account = account;
            // Subscribed before Initialize, so an account update arriving later overwrites the
            // nickname and skin that Initialize loaded from PlayerPrefs.
            _account.Updated += AccountOnUpdated;
            Initialize();
        }

        public IOptions Options { get { return _options; } }

        public void SetFacebookId(string facebookId)
        {
            _options.SetFacebookId(facebookId);
            PlayerPrefs.SetString("FacebookIdKey", facebookId);
        }

        public void SetFacebookName(string facebookName)
        {
            _options.SetFacebookName(facebookName);
            PlayerPrefs.SetString("FacebookNameKey", facebookName);
        }

        public void SetLastSessionType(SessionType sessionType)
        {
            _options.SetLastSessionType(sessionType);
            PlayerPrefs.SetInt("LastSessionType", (int)sessionType);
        }

        public void SetTexturePack(TexturePack texturePack)
        {
            _options.SetTexturePack(texturePack);
            PlayerPrefs.SetInt(Enums.Constants.Prefs.TexturePack, (int) texturePack);
        }

        public void UpdateUserInfo(pUserAccountInfo userAccountInfo)
        {
            // The nickname is stored even when the skin id turns out to be unknown below.
            SetNickname(userAccountInfo.nickname);
            var skinPack = _skinService.GetSkinPackBySkinId(userAccountInfo.skin);

            // A null pack means the skin id is unknown or the skin service is not ready; the
            // stored skin is then left as it was.
            if (skinPack == null)
            {
                Logger.LogError(Logger.LogComponents.Store, "Incorrect skin id, can't find skin pack or SkinService wasn't initialize");
                return;
            }
            SetSkin((int)userAccountInfo.skin);
        }

        public void Reset()
        {
            // Wipes every key, so the Initialize call that follows falls back to all defaults,
            // makes a new unique identifier and runs the upgrade step again because BuildNumber is
            // back to 0.
            PlayerPrefs.DeleteAll();

            Initialize();
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        public void DeletePref(string key)
        {
            // Only this key goes back to its default on the next Initialize; the other options are
            // reloaded with their stored values.
            UnityEngine.PlayerPrefs.DeleteKey(key);

            Initialize();
        }

        public void SetAkkaServerAddress(string value)
        {
            _options.SetAkkaServerAddress(value);
            PlayerPrefs.SetString("AkkaServerAdres", value);
        }

        public void SetUserAuthId(long value)
        {
            _options.SetUserAuthId(value);
            // Saved as a string with the invariant culture so Initialize can read it back with
            // Int64.Parse; -1 is used when the key is missing.
            PlayerPrefs.SetString("AkkaServerAuthId", value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetUserAuthKey(string value)
        {
            _options.SetUserAuthKey(value);
            PlayerPrefs.SetString("AkkaServerAuthKey", value);
        }

        public void SetAkkaServerIsLoginGuest(bool value)
        {
            _options.SetAkkaServerIsLoginGuest(value);
            PlayerPrefs.SetInt("AkkaServerLoginGuest", value ? 1 : 0);
        }

        public void SetApplicationIsStarted(bool value)
        {
            _options.SetApplicationIsStarted(value);
            PlayerPrefs.SetInt("ApplicationIsStarted", value ? 1 : 0);
        }

        public void SetAutoJump(bool value)
        {
            _options.SetAutoJump(value);
            PlayerPrefs.SetInt("Autojump", value ? 1 : 0);
        }

        public void SetChatMessageColor(string value)
        {
            _options.SetChatMessageColor(value);
            // Stores what the options object holds after the call rather than the argument, so
            // whatever value SetChatMessageColor keeps is what gets persisted.
            PlayerPrefs.SetString("ChatMessageColor", _options.ChatMessageColor);
        }

        public void SetLanguage(string value)
        {
            _options.SetLanguage(value);
            // As with the chat colour, the persisted value is read back from the options rather
            // than taken from the argument.
            PlayerPrefs.SetString("Language", _options.CurrentLanguage);
        }

        public void SetChunkletLookRadius(int value)
        {
            // Clamped to 2 through MaxChunkletRadius before storing; for example a request of 1 is
            // stored as 2.
            _options.SetChunkletLookRadius(MathU.Clamp(value, 2, _options.MaxChunkletRadius));
            PlayerPrefs.SetInt("ChunkLoadRadius", _options.ChunkletLookRadius);
            // Runs after the radius is set so the fog end distance follows the new radius.
            RenderSettings.fogEndDistance = _options.FogDistance;
        }

        public void SetDarkAreaBrightness(float value)
        {
            _options.SetDarkAreaBrightness(value);
            PlayerPrefs.SetFloat("DarkAreaBrightness", value);
        }

        public void SetDeferredPurchases(Dictionary<string, string> value)
        {
            _options.SetDeferredPurchases(value);
            // Builds "key,value;" per entry, the format Initialize parses back; {"a": "b"} becomes
            // "a,b;".
            var deferredPurchases = new StringBuilder();
            foreach (var pair in value)
            {
                deferredPurchases.Append(pair.Key);
                deferredPurchases.Append(",");
                deferredPurchases.Append(pair.Value);
                deferredPurchases.Append(";");
            }
            PlayerPrefs.SetString("DeferredPurchases", deferredPurchases.ToString());
        }

        public void SetIOSDeferredPurchases(List<string> value)
        {
            _options.SetIOSDeferredPurchases(value);
            // Joined with ';' and split again on ';' with empty parts removed in Initialize, so an
            // empty list stores an empty string.
            PlayerPrefs.SetString("IOSDeferredPurchases", string.Join(";", value.ToArray()));
        }

        /// <summary>
        /// Skin 0 with an empty nickname matches what Initialize loads when no nickname is stored.
        /// </summary>
        public void LogOut()
        {
            SetSkin(0);
            SetNickname(string.Empty);
        }

        public void SetDisableNight(bool value)
        {
            _options.SetDisableNight(value);
            PlayerPrefs.SetInt("DisableNight", value ? 1 : 0);
        }

        public void SetEnableClouds(bool value)
        {
            _options.SetEnableClouds(value);
            PlayerPrefs.SetInt("EnableSkies", value ? 1 : 0);
        }

        public void SetGamesStarted(int value)
        {
            _options.SetGamesStarted(value);
            PlayerPrefs.SetInt("GamesStarted", value);
        }

        public void SetHideMovePad(bool value)
        {
            _options.SetHideMovePad(value);
            PlayerPrefs.SetInt("HideMovePad", value ? 1 : 0);
        }

        public void SetInvertYAxis(bool value)
        {
            _options.SetInvertYAxis(value);
            PlayerPrefs.SetInt("InvertYAxis", value ? 1 : 0);
        }

        public void SetIsApplicationStartedFirstTime(bool value)
        {
            // Only clearing is accepted: a true argument is ignored, so once cleared the flag
            // stays false until the key is deleted and Initialize reads its default of 1 again.
            if (value)
            {
                return;
            }
            _options.SetIsApplicationStartedFirstTime(false);
            PlayerPrefs.SetInt("StartedFirstTime", 0);
        }

        public void SetIsFlying(bool value)
        {
            _options.SetIsFlying(value);
            PlayerPrefs.SetInt("IsFlying", value ? 1 : 0);
        }

        public void SetIsLeftHandedMode(bool value)
        {
            _options.SetIsLeftHandedMode(value);
            PlayerPrefs.SetInt("LeftHandedMode", value ? 1 : 0);
        }

        public void SetIsRated(bool value)
        {
            _options.SetIsRated(value);
            PlayerPrefs.SetInt("Rated", value ? 1 : 0);
        }

        public void SetIsSplitControlMode(bool value)
        {
            _options.SetIsSplitControlMode(value);
            PlayerPrefs.SetInt("SplitControlsMode", value ? 1 : 0);
        }

        public void SetLastPosition(Vector2i position)
        {
            _options.SetLastPosition(position);
            PlayerPrefs.SetInt("LastPositionX", position.X);
            PlayerPrefs.SetInt("LastPositionZ", position.Z);
        }

        public void SetLastMapPosition(Vector3i position)
        {
            _options.SetLastMapPosition(position);
            PlayerPrefs.SetInt("LastMapPositionX", position.X);
            PlayerPrefs.SetInt("LastMapPositionY", position.Y);
        }

        public void SetLastShownTip(int value)
        {
            _options.SetLastShownTip(value);
            PlayerPrefs.SetInt("LastShownTip", value);
        }

        public void SetLockScreenOrientation(bool value)
        {
            _options.SetLockScreenOrientation(value);
            // Applies the new orientation right away, before the value is persisted.
            SetScreenOrientation();
            PlayerPrefs.SetInt("LockScreenOrientation", value ? 1 : 0);
        }

        private void SetScreenOrientation()
        {
            // Locked means fixed at LandscapeLeft; unlocked hands orientation back to the device.
            Screen.orientation = _options.LockScreenOrientation ? ScreenOrientation.LandscapeLeft : ScreenOrientation.AutoRotation;
        }

        public void SetMusicVolume(float value)
        {
            // The options get the value clamped to 0 to 1, while the key stores the argument as
            // passed.
            _options.SetMusicVolume(MathU.Clamp01(value));
            PlayerPrefs.SetFloat("MusicValue", value);
        }

        /// <summary>
        /// Not written to PlayerPrefs; Initialize sets it from Application.persistentDataPath on
        /// every load.
        /// </summary>
        public void SetPersistentDataPath(string value)
        {
            _options.SetPersistentDataPath(value);
        }

        public void SetNickname(string value)
        {
            _options.SetNickname(value);
            PlayerPrefs.SetString("PlayerName", value);
        }

        public void SetRateUsPeriod(int value)
        {
            _options.SetRateUsPeriod(value);
            PlayerPrefs.SetInt("RateUsPeriod", value);
        }

        public void SetSkin()
        {
            // Takes the skin from the account and stores it only when the skin service knows a
            // pack for it; otherwise the stored skin is kept.
            var skinPack = _skinService.GetSkinPackBySkinId(_account.Skin);
            if (skinPack != null)
            {
                SetSkin(_account.Skin);
            }
        }

        public void SetSoundVolume(float value)
        {
            _options.SetSoundVolume(MathU.Clamp01(value));
            PlayerPrefs.SetFloat("SoundValue", value);
        }

        public void ChangeNickname(string username)
        {
            // An unchanged name raises the success event at once without contacting the server.
            if (_options.Nickname == username)
            {
                OnChangeNicknameSucceeded();
                return;
            }
            _processActionService.ChangeNicknameAction(username);
            // Both handlers are added per request, and whichever fires first removes both, so each
            // request gets one answer.
            _processEventService.ChangeNicknameFailed += ProcessEventServiceOnChangeNicknameFailed;
            _processEventService.ChangeNicknameSucceeded += ProcessEventServiceOnChangeNicknameSucceeded;
        }

        public void ChangeSkin(int skinId)
        {
            if (_options.Skin == skinId)
            {
                OnChangeSkinSucceeded();
                return;
            }
            // Same flow as ChangeNickname: request first, then one-shot success and failure
            // handlers.
            _processActionService.ChangeSkinAction(skinId);
            _processEventService.ChangeSkinFailed += ProcessEventServiceOnChangeSkinFailed;
            _processEventService.ChangeSkinSucceeded += ProcessEventServiceOnChangeSkinSucceeded;
        }

        //***********Event Handlers*************
        private void AccountOnUpdated()
        {
            // Runs on the account's Updated event; the nickname is always copied, the skin only
            // when its pack exists.
            SetNickname(_account.PlayerName);
            SetSkin();
        }

        private void ProcessEventServiceOnChangeSkinSucceeded(int skinId)
        {
            _processEventService.ChangeSkinFailed -= ProcessEventServiceOnChangeSkinFailed;
            _processEventService.ChangeSkinSucceeded -= ProcessEventServiceOnChangeSkinSucceeded;
            // The account takes the confirmed skin before the options and PlayerPrefs are updated
            // and listeners are told.
            _account.Skin = skinId;
            SetSkin(skinId);
            OnChangeSkinSucceeded();
        }

        private void ProcessEventServiceOnChangeSkinFailed(ActionError actionError)
        {
            _processEventService.ChangeSkinFailed -= ProcessEventServiceOnChangeSkinFailed;
            _processEventService.ChangeSkinSucceeded -= ProcessEventServiceOnChangeSkinSucceeded;
            // Only these two errors are logged; every error, logged or not, is passed on to
            // ChangeSkinFailed below.
            switch (actionError)
            {
                case ActionError.SKIN_NOT_FOUND:
                case ActionError.USER_NOT_EXIST:
                    Logger.LogError(Logger.LogComponents.Store, String.Format("Change Skin Failed, actionError: {0}", actionError));
                    break;
            }
            OnChangeSkinFailed(actionError);
        }

        private void ProcessEventServiceOnChangeNicknameSucceeded(string nickname)
        {
            _processEventService.ChangeNicknameFailed -= ProcessEventServiceOnChangeNicknameFailed;
            _processEventService.ChangeNicknameSucceeded -= ProcessEventServiceOnChangeNicknameSucceeded;
            // Stores the nickname the server sent back rather than the one that was requested.
            SetNickname(nickname);
            OnChangeNicknameSucceeded();
        }

        private void ProcessEventServiceOnChangeNicknameFailed(ActionError actionError)
        {
            _processEventService.ChangeNicknameFailed -= ProcessEventServiceOnChangeNicknameFailed;
            _processEventService.ChangeNicknameSucceeded -= ProcessEventServiceOnChangeNicknameSucceeded;
            OnChangeNicknameFailed(actionError);
        }

        private void OnChangeSkinSucceeded()
        {
            // Copying the delegate to a local before the null check keeps an unsubscribe between
            // check and call from causing a null invocation; the other raisers below do the same.
            Action handler = ChangeSkinSucceeded;
            if (handler != null) handler();
        }

        protected virtual void OnChangeSkinFailed(ActionError actionError)
        {
            Action<ActionError> handler = ChangeSkinFailed;
            if (handler != null) handler(actionError);
        }

        protected virtual void OnChangeNicknameSucceeded()
        {
            Action handler = ChangeNicknameSucceeded;
            if (handler != null) handler();
        }

        protected virtual void OnChangeNicknameFailed(ActionError actionError)
        {
            Action<ActionError> handler = ChangeNicknameFailed;
            if (handler != null) handler(actionError);
        }

        private void Initialize()
        {
            _options.SetMusicVolume(PlayerPrefs.GetFloat("MusicValue", 0.8f));
            // Loaded within the same 0 to 1 range that SetSoundVolume keeps, so a saved 0.8 comes
            // back as 0.8.
            _options.SetSoundVolume(MathU.Clamp01(PlayerPrefs.GetFloat("SoundValue", 0.3f)));
            // The nickname is loaded first because it decides the skin: with no stored nickname
            // the skin is forced to 0 whatever the "Skin" key holds.
            _options.SetNickname(PlayerPrefs.GetString("PlayerName"));
            if (string.IsNullOrEmpty(_options.Nickname))
            {
                _options.SetSkin(0);
            }
            else
            {
                _options.SetSkin(PlayerPrefs.GetInt("Skin"));
            }
            _options.SetInvertYAxis(PlayerPrefs.GetInt("InvertYAxis") == 1);
            _options.SetIsLeftHandedMode(PlayerPrefs.GetInt("LeftHandedMode") == 1);
            _options.SetIsSplitControlMode(PlayerPrefs.GetInt("SplitControlsMode") == 1);
            _options.SetIsRated(PlayerPrefs.GetInt("Rated") == 1);
            _options.SetApplicationIsStarted(PlayerPrefs.GetInt("ApplicationIsStarted", 0) == 1);
            // Defaults to 1, so a fresh install reads as started for the first time until
            // SetIsApplicationStartedFirstTime(false) is called.
            _options.SetIsApplicationStartedFirstTime(PlayerPrefs.GetInt("StartedFirstTime", 1) == 1);
            _options.SetRateUsPeriod(PlayerPrefs.GetInt("RateUsPeriod", NextTimeRateUsPeriod));
            _options.SetGamesStarted(PlayerPrefs.GetInt("GamesStarted", 0));
            _buildNumber = PlayerPrefs.GetInt("BuildNumber", 0);
            _options.SetIsFlying(PlayerPrefs.GetInt("IsFlying", 0) == 1);
            _options.SetLastShownTip(PlayerPrefs.GetInt("LastShownTip", -1));
            // Only debug builds honour an address saved under "AkkaServerAdres"; release builds
            // always use Host.
            _options.SetAkkaServerAddress(Debug.isDebugBuild ? PlayerPrefs.GetString("AkkaServerAdres", Host) : Host);
            _options.SetHideMovePad(PlayerPrefs.GetInt("HideMovePad") == 1);
            _options.SetAutoJump(PlayerPrefs.GetInt("Autojump", 1) == 1);
            _options.SetChatMessageColor(PlayerPrefs.GetString("ChatMessageColor", "1;1;1"));
            _options.SetLockScreenOrientation(PlayerPrefs.GetInt("LockScreenOrientation") == 1);
            // Applies the loaded lock setting to the screen, which SetLockScreenOrientation would
            // otherwise do.
            SetScreenOrientation();
            // With no stored value, clouds default to on only for devices that DeviceInfo reports
            // as powerful.
            _options.SetEnableClouds(PlayerPrefs.GetInt("EnableSkies", DeviceInfo.IsPowerfulDevice ? 1 : 0) == 1);
            _options.SetDarkAreaBrightness(PlayerPrefs.GetFloat("DarkAreaBrightness", 0.835f));
            _options.SetDisableNight(PlayerPrefs.GetInt("DisableNight", 0) == 1);
            _options.SetTexturePack((TexturePack)PlayerPrefs.GetInt(Enums.Constants.Prefs.TexturePack, (int)TexturePack.Default));
            _options.SetPersistentDataPath(UnityEngine.Application.persistentDataPath);
            _options.SetLanguage(PlayerPrefs.GetString("Language", "EN"));
            // Int64.Parse reads the string written by SetUserAuthId; a missing key gives -1.
            _options.SetUserAuthId(Int64.Parse(PlayerPrefs.GetString("AkkaServerAuthId", "-1")));
            _options.SetUserAuthKey(PlayerPrefs.GetString("AkkaServerAuthKey", string.Empty));
            _options.SetAkkaServerIsLoginGuest(PlayerPrefs.GetInt("AkkaServerLoginGuest", 1) == 1);
            _options.SetFacebookId(PlayerPrefs.GetString("FacebookIdKey", string.Empty));

            // Default chunk radius is 4, or 2 on devices reporting 256 MB of memory or less.
            var defaultChunkLoadRadius = 4;
            if (SystemInfo.systemMemorySize <= 256)
            {
                defaultChunkLoadRadius = 2;
            }

            // One-time upgrade: it replaces the rated flag, rate-us period and games-started count
            // loaded above, sets the radius through the clamping setter, lifts a dark-area
            // brightness under 0.845 to 0.88, then records 17 and saves so it does not run again.
            if (_buildNumber < 17)
            {
                SetIsRated(false);
                // A fresh install therefore starts with a period of 5 rather than
                // NextTimeRateUsPeriod.
                SetRateUsPeriod(FirstTimeRateUsPeriod);
                SetGamesStarted(0);
                SetChunkletLookRadius(defaultChunkLoadRadius);
                if (_options.DarkAreaBrightness < 0.845f)
                {
                    _options.SetDarkAreaBrightness(0.88f);
                    PlayerPrefs.SetFloat("DarkAreaBrightness", 0.88f);
                }
                _buildNumber = 17;
                PlayerPrefs.SetInt("BuildNumber", _buildNumber);
                Save();
            }
            else
            {
                // On later loads the stored radius is used as is, without the clamp
                // SetChunkletLookRadius applies.
                _options.SetChunkletLookRadius(PlayerPrefs.GetInt("ChunkLoadRadius", defaultChunkLoadRadius));
            }

            // Checked after both branches, so low-memory devices always end with a radius of 1 in
            // the options; the stored key is not changed.
            if (SystemInfo.systemMemorySize <= 256)
            {
                _options.SetChunkletLookRadius(1);
            }

            _options.SetLastPosition(new Vector2i(PlayerPrefs.GetInt("LastPositionX", 0),
                                           PlayerPrefs.GetInt("LastPositionZ", 0)));
            _options.SetLastSessionType((SessionType)PlayerPrefs.GetInt("LastSessionType", (int)SessionType.None));

            _options.SetFacebookName(PlayerPrefs.GetString("FacebookNameKey"));
            // The identifier is created once and reused; only deleting its key or Reset makes a
            // new one.
            if (PlayerPrefs.HasKey("UniqueIdentifier"))
            {
                _options.SetUniqueIdentifier(PlayerPrefs.GetString("UniqueIdentifier"));
            }
            else
            {
                _options.SetUniqueIdentifier(GenerateUniqueIdentifier());
                PlayerPrefs.SetString("UniqueIdentifier", _options.UniqueIdentifier);
                Save();
            }
            // The logger gets the same identifier as the options.
            Logger.DevicePin = _options.UniqueIdentifier;

            //Deferred Purchases Loading
            Dictionary<string, string> deferredPurchases = new Dictionary<string, string>();
            string deferredPurchasesPackaged = PlayerPrefs.GetString("DeferredPurchases");
            try
            {
                // Format is "key,value;key,value;". Empty segments are skipped; the last comma
                // parts a receipt (store receipts are JSON, with commas of their own) from its
                // sku, and an entry without one is dropped. Add throws on a duplicate key.
                // The catch then logs it and keeps the entries parsed before it.
                var purchases = deferredPurchasesPackaged.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var purchase in purchases)
                {
                    int comma = purchase.LastIndexOf(',');
                    if (comma > 0)
                    {
                        deferredPurchases.Add(purchase.Substring(0, comma), purchase.Substring(comma + 1));
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
            // Whatever was parsed, possibly an empty dictionary, replaces the deferred purchases
            // in the options.
            _options.SetDeferredPurchases(deferredPurchases);

            deferredPurchasesPackaged = PlayerPrefs.GetString("IOSDeferredPurchases");
            List<string> iosPurchases = new List<string>();
            try
            {
                iosPurchases = deferredPurchasesPackaged.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
            // An empty stored string gives an empty list.
            _options.SetIOSDeferredPurchases(iosPurchases);
        }

        /// <summary>
        /// Returns the device's unique identifier followed by eight lowercase hex digits from four
        /// random bytes.
        /// </summary>
        private string GenerateUniqueIdentifier()
        {
            string result = String.Empty;
            byte[] randomBytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                randomBytes[i] = (byte)UnityEngine.Random.Range(0, (int)Byte.MaxValue);
                // "x2" gives two lowercase digits per byte, so 10 becomes "0a" and the length
                // stays fixed.
                result += randomBytes[i].ToString("x2");
            }
            return SystemInfo.deviceUniqueIdentifier + result;
        }

        /// <summary>
        /// Private overload used by the public flows; it writes both the options and the "Skin" key
        /// without checking the skin pack.
        /// </summary>
        private void SetSkin(int value)
        {
            _options.SetSkin(value);
            PlayerPrefs.SetInt("Skin", value);
        }
    }
}
