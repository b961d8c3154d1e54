namespace protocol
{
    /// <summary>
    /// Error codes of the failure events. The spellings are the server's own; a PascalCase name
    /// that means the same as an UPPER one shares its number, so every handler sees the code.
    /// </summary>
    public enum ActionError
    {
        undefined = 0,
        CriticalUpdateAvailable = 1,
        BAD_WORD = 2,
        BadWord = BAD_WORD,
        BANNED_USER = 3,
        PERMANENTLY_BANNED_USER = 4,
        DOUBLE_LOGIN = 5,
        FORCED_LOGOUT = 6,
        INVALID_DEVICE_ID = 7,
        INVALID_NICKNAME = 8,
        InvalidNickname = INVALID_NICKNAME,
        NICKNAME_ALREADY_IN_USE = 9,
        NicknameAlreadyInUse = NICKNAME_ALREADY_IN_USE,
        REGISTER_ERROR_NICKNAME_EXISTS = 10,
        SKIN_NOT_FOUND = 11,
        USER_NOT_EXIST = 12,
        InvalidChatMessage = 13,
        PutBlockFailed = 14,
        PutBlockDistanceExceeded = 15,
        SpawnZoneRestriction = 16,
        InvalidBlockIndex = 17,
        InvalidBlockType = 18,
        InvalidBlockData = 19,
        BasementNotSpecified = 20,
        IllegalBlockPosition = 21,
        IllegalBasement = 22,
        BlockReplacement = 23,
        ImmutableBlock = 24,
        NonsubscribedChunk = 25,
        UserNotLoggedIn = 26,
        PrivateChunkPubBlockRestriction = 27,
        InvalidPlayerPosition = 28,
        InvalidRequest = 29,
        TooManyRequests = 30,
        InvalidTeleportationPosition = 31,
        InsufficientBalance = 32,
        NotEnoughCoinsError = InsufficientBalance
    }

    /// <summary>
    /// Kind of a store exchange. REMOVE_ADS is the item exchanged for coins that removes ads; Set
    /// and SkinsStoreItemType are other names of SkinPack and Skin.
    /// </summary>
    public enum ExchangeType
    {
        ExchangeWithCoItem = 1,
        REMOVE_ADS = ExchangeWithCoItem,
        SkinPack = 2,
        Set = SkinPack,
        Skin = 3,
        SkinsStoreItemType = Skin,
        Quantitative = 4
    }

    /// <summary>
    /// A hand gesture; the client sends HOLD_STOP and receives the same number as HOLD_FINISH.
    /// </summary>
    public enum HandGesture
    {
        CLICK = 0,
        HOLD_START = 1,
        HOLD_STOP = 2,
        HOLD_FINISH = HOLD_STOP,
        CHANGE_WEAPON = 3
    }

    /// <summary>
    /// Why the server granted a bonus.
    /// </summary>
    public enum pBonusType
    {
        REGULAR = 0,
        SUGGESTED_USER_FRIEND = 1,
        FB_REGISTRATION = 2
    }

    /// <summary>
    /// Which credentials a login or register action carries.
    /// </summary>
    public enum pCredentialsType
    {
        GUEST = 0,
        FACEBOOK = 1
    }

    /// <summary>
    /// Why the server ended the session.
    /// </summary>
    public enum pRemoteLogoutReason
    {
        DOUBLE_LOGIN = 0,
        DEVICE_BANNED = 1,
        USER_REMOVED = 2
    }

    /// <summary>
    /// Server block ids that a PUT_BLOCK names: None removes the block. The client has no jar
    /// block, so Jar's id lies outside the client's block ids.
    /// </summary>
    public enum BlockTypeByKeys
    {
        None = 0,
        Jar = 250
    }

    /// <summary>
    /// Server product ids that a PUT_BLOCK may name as a block type.
    /// </summary>
    public enum Product
    {
        ProductJar = 251
    }

    /// <summary>
    /// Bits of a PUT_BLOCK's block data: a filled jar.
    /// </summary>
    public enum BlockProperties
    {
        Filled = 1 << 4
    }
}
