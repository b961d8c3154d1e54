/*
 * Holds the player's local settings in memory as publicly read-only properties. Each one changes
 * only through its matching Set method, which stores the value as given without validating it or
 * notifying anyone. Apart from IsApplicationStartedFirstTime, which starts as true, every property
 * begins at its type's default (zero, false or null) until a setter runs. A few values are derived
 * on read rather than stored: the enabled flags come from the volumes, the fog distance from the
 * look radius, and the radius cap from the device memory reported by Unity.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Options
{
    public class Options : IEditableOptions
    {
        public Options()
        {
            // This is the only non-default starting value; it can later be cleared but never set
            // back to true (see SetIsApplicationStartedFirstTime).
            IsApplicationStartedFirstTime = true;
        }

        public string UniqueIdentifier { get; private set; }

        public TexturePack TexturePack { get; private set; }

        public string FacebookId { get; private set; }

        public string FacebookName { get; private set; }

        public SessionType LastSessionType { get; private set; }

        public string AkkaServerAddress { get; private set; }

        public bool IsFlying { get; private set; }

        public float MusicVolume { get; private set; }

        public float SoundVolume { get; private set; }

        public string Nickname { get; private set; }

        public int Skin { get; private set; }

        public bool InvertYAxis { get; private set; }

        public bool IsRated { get; private set; }

        public bool ApplicationIsStarted { get; private set; }

        public int GamesStarted { get; private set; }

        public bool IsApplicationStartedFirstTime { get; private set; }

        public int RateUsPeriod { get; private set; }

        public string ChatMessageColor { get; private set; }

        /// <summary>
        /// SetupProtocolSettings.Init reads this through the options service and writes back a
        /// clamped value, so it may change once server settings arrive.
        /// </summary>
        public int ChunkletLookRadius { get; private set; }

        public int MaxChunkletRadius
        {
            get
            {
                // Unity reports systemMemorySize in megabytes, so devices with 256 MB or less get
                // a cap of 2 and all others 6. SetupProtocolSettings.Init clamps the look radius
                // to this cap.
                if (SystemInfo.systemMemorySize <= 256)
                {
                    return 2;
                }
                return 6;
            }
        }

        public int FogDistance
        {
            // Scales the look radius linearly: a radius of 4 gives 64, and the starting radius of
            // 0 gives 0.
            get { return ChunkletLookRadius * 16; }
        }

        public long UserAuthId { get; private set; }

        public string UserAuthKey { get; private set; }

        public bool AkkaServerIsLoginGuest { get; private set; }

        public bool IsLeftHandedMode { get; private set; }

        public bool IsSplitControlMode { get; private set; }

        public Vector3i LastMapPosition { get; private set; }

        public Vector2i LastPosition { get; private set; }

        public bool HideMovePad { get; private set; }

        public bool AutoJump { get; private set; }

        public bool LockScreenOrientation { get; private set; }

        public float DarkAreaBrightness { get; private set; }

        public bool DisableNight { get; private set; }

        public bool EnableClouds { get; private set; }

        public int LastShownTip { get; private set; }

        public string PersistentDataPath { get; private set; }

        public string CurrentLanguage { get; private set; }

        public bool IsMusicEnabled
        {
            // A volume of exactly zero, or any negative value, counts as disabled; there is no
            // separate mute flag.
            get { return MusicVolume > 0; }
        }

        public bool IsSoundEnabled
        {
            // Same rule as for music: enabled only while the sound volume is above zero.
            get { return SoundVolume > 0; }
        }

        public Dictionary<string, string> DeferredPurchases { get; private set; }

        public List<string> IOSDeferredPurchases { get; private set; }

        public void SetDeferredPurchases(Dictionary<string, string> value)
        {
            // Stores the dictionary itself, not a copy, so later changes by the caller show up
            // here as well.
            DeferredPurchases = value;
        }

        public void SetIOSDeferredPurchases(List<string> value)
        {
            // Like SetDeferredPurchases, keeps the caller's list by reference.
            IOSDeferredPurchases = value;
        }

        public void SetFacebookId(string facebookId)
        {
            FacebookId = facebookId;
        }

        public void SetFacebookName(string facebookName)
        {
            FacebookName = facebookName;
        }

        public void SetLastSessionType(SessionType sessionType)
        {
            LastSessionType = sessionType;
        }

        public void SetUniqueIdentifier(string id)
        {
            UniqueIdentifier = id;
        }

        public void SetAkkaServerAddress(string value)
        {
            AkkaServerAddress = value;
        }

        public void SetIsFlying(bool value)
        {
            IsFlying = value;
        }

        public void SetMusicVolume(float value)
        {
            // No range check: whatever is passed becomes the volume, and IsMusicEnabled turns
            // false for any value of zero or below.
            MusicVolume = value;
        }

        public void SetSoundVolume(float value)
        {
            SoundVolume = value;
        }

        public void SetNickname(string value)
        {
            Nickname = value;
        }

        public void SetSkin(int value)
        {
            Skin = value;
        }

        public void SetInvertYAxis(bool value)
        {
            InvertYAxis = value;
        }

        public void SetIsRated(bool value)
        {
            IsRated = value;
        }

        public void SetApplicationIsStarted(bool value)
        {
            ApplicationIsStarted = value;
        }

        public void SetDisableNight(bool value)
        {
            DisableNight = value;
        }

        public void SetGamesStarted(int value)
        {
            GamesStarted = value;
        }

        public void SetIsApplicationStartedFirstTime(bool value)
        {
            // Passing true is ignored, so the flag only moves one way: once cleared it stays false
            // for the life of this object, whatever is passed later.
            if (value)
            {
                return;
            }
            IsApplicationStartedFirstTime = false;
        }

        public void SetRateUsPeriod(int value)
        {
            RateUsPeriod = value;
        }

        public void SetChatMessageColor(string value)
        {
            ChatMessageColor = value;
        }

        public void SetChunkletLookRadius(int value)
        {
            // Stored as is; FogDistance follows at once because it is computed from this value on
            // every read.
            ChunkletLookRadius = value;
        }

        public void SetUserAuthId(long value)
        {
            UserAuthId = value;
        }

        public void SetUserAuthKey(string value)
        {
            UserAuthKey = value;
        }

        public void SetAkkaServerIsLoginGuest(bool value)
        {
            AkkaServerIsLoginGuest = value;
        }

        public void SetIsLeftHandedMode(bool value)
        {
            IsLeftHandedMode = value;
        }

        public void SetIsSplitControlMode(bool value)
        {
            IsSplitControlMode = value;
        }

        public void SetLastMapPosition(Vector3i position)
        {
            LastMapPosition = position;
        }

        public void SetHideMovePad(bool value)
        {
            HideMovePad = value;
        }

        public void SetAutoJump(bool value)
        {
            AutoJump = value;
        }

        public void SetLockScreenOrientation(bool value)
        {
            LockScreenOrientation = value;
        }

        public void SetDarkAreaBrightness(float value)
        {
            DarkAreaBrightness = value;
        }

        public void SetEnableClouds(bool value)
        {
            EnableClouds = value;
        }

        public void SetLastShownTip(int value)
        {
            LastShownTip = value;
        }

        public void SetPersistentDataPath(string value)
        {
            PersistentDataPath = value;
        }

        public void SetLastPosition(Vector2i position)
        {
            LastPosition = position;
        }

        public void SetLanguage(string value)
        {
            CurrentLanguage = value;
        }

        public void SetTexturePack(TexturePack value)
        {
            TexturePack = value;
        }
    }
}
