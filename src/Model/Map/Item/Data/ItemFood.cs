namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Food: eating it restores HealAmount hunger points and saturation, and may give a potion
    /// effect with the set probability. Food is eaten, never placed.
    /// </summary>
    public class ItemFood : Item
    {
        public ItemFood(int id, int healAmount, float saturationModifier, bool isMeat)
            : base(id)
        {
            HealAmount = healAmount;
            SaturationModifier = saturationModifier;
            IsMeat = isMeat;
        }

        public int HealAmount { get; private set; }

        public float SaturationModifier { get; private set; }

        public bool IsMeat { get; private set; }

        /// <summary>
        /// The effect's potion id, or 0 when eating gives none.
        /// </summary>
        public int PotionId { get; private set; }

        public int PotionDuration { get; private set; }

        public int PotionAmplifier { get; private set; }

        public float PotionEffectProbability { get; private set; }

        /// <summary>
        /// The effect eating may give: potion, duration in seconds, strength and probability.
        /// </summary>
        public Item SetPotionEffect(int potionId, int duration, int amplifier, float probability)
        {
            PotionId = potionId;
            PotionDuration = duration;
            PotionAmplifier = amplifier;
            PotionEffectProbability = probability;
            return this;
        }
    }
}
