/*
 * Holds one enemy entry's id, name, skin, position and weapon, and orders these entries by name.
 */
using System;
using UnityEngine;

namespace Planet.Model.Network.Multiplayer
{
    public class EnemyInfo : IComparable
    {
        public int Id;
        public string Name;
        public int SkinId;
        public EnemyPosition MpPosition;
        public int WeaponId;

        /// <summary>
        /// Compares names ordinally and ignores case, so "bob" and "Bob" tie; null sorts first and
        /// any other type throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;

            var other = obj as EnemyInfo;
            if (other != null)
                return String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);

            throw new ArgumentException("Object is not PlayerInfo");
        }
    }
}
