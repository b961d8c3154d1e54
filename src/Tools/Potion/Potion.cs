/*
 * Registers potion kinds in a static 32-slot table indexed by byte id, and describes active
 * effects on them. Each Potion adds itself to the table from its constructor. PotionEffect records
 * which potion, for how long and how strongly, and merges repeated effects through Combine.
 */
using System.Collections.Generic;
using Planet.Enums;
using UnityEngine;

namespace Planet.Tools.Potion
{
    public class Potion
    {
        /// <summary>
        /// Must stay declared above Hunger and Poison: static fields initialise in textual order,
        /// and their constructors write into this array.
        /// </summary>
        public static readonly Potion[] PotionTypes = new Potion[32];

        public static Potion Hunger = new Potion(1).SetColor(new Color(0.48f, 0.53f, 0.21f)).SetPotionName(LangResources.Potions.Hunger);
        public static Potion Poison = new Potion(2).SetColor(new Color(0.31f, 0.58f, 0.19f)).SetPotionName(LangResources.Potions.Poison);

        protected Potion(byte id)
        {
            Id = id;
            // An id of 32 or more throws IndexOutOfRangeException, and a repeated id replaces the
            // earlier entry.
            PotionTypes[id] = this;
        }

        public byte Id { get; private set; }

        public string Name { get; set; }

        public Color Color { get; set; }

        private Potion SetColor(Color color)
        {
            Color = color;
            return this;
        }

        public static Potion GetPotion(byte id)
        {
            for (var i = 0; i < PotionTypes.Length; i++)
            {
                if (PotionTypes[i] != null && id == PotionTypes[i].Id)
                {
                    return PotionTypes[i];
                }
            }

            return null;
        }

        private Potion SetPotionName(string name)
        {
            Name = name;
            return this;
        }

        public bool IsReady(int duration, int amplifier)
        {
            if (Id == Poison.Id)
            {
                // Poison fires when duration is a multiple of 25 >> amplifier. Amplifier 0 fires
                // every 25th value, 1 every 12th, 2 every 6th, 3 every 3rd and 4 on every value;
                // from 5 up to 31 the shift reaches 0 and it is always ready.
                var i = 25 >> amplifier;
                return i <= 0 || duration % i == 0;
            }
            if (Id == Hunger.Id)
            {
                return true;
            }
            return false;
        }
    }

    public class PotionEffect
    {
        public PotionEffect(byte potionId, int duration, byte amplifier)
        {
            PotionId = potionId;
            Duration = duration;
            Amplifier = amplifier;
            CurativeItems = new List<Model.Map.Item.ItemStack>();
        }

        public byte PotionId { get; private set; }

        public int Duration { get; private set; }

        public byte Amplifier { get; private set; }

        public List<Model.Map.Item.ItemStack> CurativeItems { get; private set; }

        public void Combine(PotionEffect potionEffect)
        {
            if (PotionId != potionEffect.PotionId)
            {
                // A mismatch is only logged; the merge below still runs.
                Logger.LogError("This method should only be called for matching effects!");
            }
            // A stronger incoming effect replaces both amplifier and duration even if its duration
            // is shorter, so (1, 100) combined with (2, 40) gives (2, 40). An equal amplifier
            // keeps the longer duration, and a weaker one changes nothing.
            if (potionEffect.Amplifier > Amplifier)
            {
                Amplifier = potionEffect.Amplifier;
                Duration = potionEffect.Duration;
            }
            else if (potionEffect.Amplifier == Amplifier && Duration < potionEffect.Duration)
            {
                Duration = potionEffect.Duration;
            }
        }

        public bool IsCurativeItem(Model.Map.Item.ItemStack stack)
        {
            bool flag = false;
            for (var i = 0; i < CurativeItems.Count; i++)
            {
                var itemStack = CurativeItems[i];
                if (itemStack.IsItemEqual(stack))
                {
                    flag = true;
                }
            }

            return flag;
        }

        public string EffectName
        {
            // PotionId must be a registered id, because the slot is read directly with no null
            // check.
            get { return Potion.PotionTypes[PotionId].Name; }
        }
    }
}
