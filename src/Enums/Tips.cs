/*
 * Tip kinds, numbered 0 to 8 in declaration order.
 */
namespace Planet.Enums {
    public enum Tips {
        TTL,
        TTLValue,
        TTLIndicator,
        ChatViewRange,
        ChangeViewRange,
        SpawnZoneTTL,
        SpawnZoneLeave,
        Teleport,
        TeleportToPlayer
    }
}
