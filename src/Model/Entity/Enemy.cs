/*
 * A remote entity filled from an EnemyInfo record. Initialize copies its name, id, skin and
 * weapon, then places the entity and its bounding box at the reported position. Other entities can
 * neither push it nor collide with it, and callers switch IsVisible on and off.
 */
using Planet.Model.Map;
using Planet.Model.Network.Multiplayer;

namespace Planet.Model.Entity
{
    public sealed class Enemy : Entity, IEnemy
    {
        public Enemy(IMap map) : base(map)
        {
        }

        public string Name
        {
            get;
            private set;
        }

        public int Id
        {
            get;
            private set;
        }

        public int SkinId
        {
            get;
            private set;
        }

        public override bool CanBePushed
        {
            get { return false; }
        }

        public override bool CanBeCollidedWith
        {
            get { return false; }
        }

        public bool IsVisible
        {
            get;
            set;
        }

        public int WeaponId { get; set; }

        public EnemyInfo Info { get; private set; }

        /// <summary>
        /// Name, Id, SkinId and Info are only meaningful after this runs. Of the copied values,
        /// only WeaponId can be changed by callers afterwards.
        /// </summary>
        public void Initialize(EnemyInfo info)
        {
            Info = info;

            Name = info.Name;

            Id = info.Id;
            SkinId = info.SkinId;
            WeaponId = info.WeaponId;

            SetPositionAndBounds(info.MpPosition.Position);
        }
    }
}
