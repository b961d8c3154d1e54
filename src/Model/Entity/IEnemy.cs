/*
 * Enemy entity set up by Initialize from an EnemyInfo, exposing its name, weapon, id, skin and
 * visibility.
 */
using Planet.Model.Network.Multiplayer;

namespace Planet.Model.Entity {
	public interface IEnemy : IEntity {
		void Initialize(EnemyInfo info);
		string Name { get; }
		int WeaponId { get; }
		int Id { get; }
		int SkinId { get; }
		EnemyInfo Info { get; }
		bool IsVisible { get; set; }

	}
}
