/*
 * Defines what the player entity view offers. It raises events when an animation reaches a block
 * hit, eating or walking, when a step sound should play for a block, and when the transform
 * changes. It also exposes camera-related members: the audio listener, rays cast from screen
 * points, far clip distance and light level. The build and dig animation calls take a once flag,
 * walking takes a state, and StopDigAnimation ends digging.
 */
using System;
using UnityEngine;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.View.UIRootInheritor;
using Uniject;

namespace Planet.View.Entity
{
    public interface IPlayerView : IEntityView
    {
        event Action AnimationBlockHit;
        event Action AnimationEat;
        event Action AnimationWalk;
        event Action<BlockData> PlayStepSound;
        event Action<Vector3, float, float, long, bool, bool> TransformChanged;
		
        AudioListener AudioListener { get; }
        bool Enabled { get; set; }
		ITransform Head { get; }
		bool IsWalk { get; }
        bool IsCameraAnimated { get; }

		Vector3 Position { get; set; }

        void BuildAnimation(bool once);
        void DigAnimation(bool once);
        void Look(Quaternion rotation);
        Ray ScreenPointToRay(Vector3 position);
        void SetCurrentItem(ItemStack itemStack);
        void SetFarClip(float fogDistance);
        void SetLight(float shadeCoeff);
        void StopDigAnimation();
        void WalkAnimation(bool state);

        void UpdateSkin();
    }
}
