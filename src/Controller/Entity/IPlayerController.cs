/*
 * Contract for the local player. It exposes position as a world vector, a block coordinate and a
 * chunk coordinate, along with the held item, inventory, head transform and audio listener. It
 * takes movement, look, fly and sneak input as well as dig and build actions. TransformChanged
 * reports transform updates with a vector, two floats, a long and two flags.
 */
using Planet.Controller.Inventory;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using Planet.View.Entity;
using protocol;
using Uniject;
using UnityEngine;
using Action = System.Action;

namespace Planet.Controller.Entity
{
	public interface IPlayerController
	{
		event Action<Vector3, float, float, long, bool, bool> TransformChanged;
		event Action HitTargetBlock;
		event Action Eat;

		Vector3 EyePosition { get; }
		Vector3 Position { get; }
		Vector3i Position3I { get; }
		Vector2i ChunkPosition { get; }
		bool Enabled { get; set; }
		ItemStack CurrentItem { get; set; }
		IPlayerInventoryController InventoryController { get; }
		ITransform Head { get; }
		AudioListener AudioListener { get; }
		void SetPosition(Vector3 position);

		void FlyDown(bool state);

		void FlyUp(bool state);

		void FlyModeSet(bool isFlyMode);

		void SneakModeSet(bool isSneakMode);

		void Move(Vector2 position);

		void Look(Quaternion rotation);

		void SetMinTimeBetweenMoveActionInMilliseconds(int minTimeBetweenMoveActionInMilliseconds);
		/// <summary>
		/// Turns a screen point, such as a finger position, into a ray.
		/// </summary>
		Ray ScreenPointToRay(Vector2 fingerPosition);
		bool BoundingBoxIntersectWith(AABB aabb);
		float GetCurrentToolDigTime(Block block);
		CardinalDirections GetPlayerDirection();
		void CurrentItemUsed();
		void InitInventory(int hotbarSize);
		void Stop();
		/// <summary>
		/// DigStart, DigStop and DigFinished are separate calls, so stopping a dig and finishing it
		/// are reported independently; once selects a single action.
		/// </summary>
		void DigStart(bool once);
		void DigStop();
		void DigFinished();
		void Build(bool once);
		/// <summary>
		/// itemChanged defaults to false, so callers must pass true when the held item itself was
		/// switched.
		/// </summary>
		void CheckCurrentItemLightLevelChanged(bool itemChanged = false);
		/// <summary>
		/// Rotation is given here as integer pitch and yaw, while HeadRotation reads back a
		/// Vector2.
		/// </summary>
		void SetRotation(int pitch, int yaw);
		Vector2 HeadRotation { get; }
		long Id { get; }
		void ResetPlayerHand();
		void UpdateFarClipDistance();
		void UpdateSkin();
		void UpdatePlayerInfo(pPlayerInfo playerInfo);
	}
}
