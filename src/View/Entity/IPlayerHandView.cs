/*
 * Animates the player's hand. Build, dig and eat each start with a bool once flag and have their
 * own stop method, and StopAllAnimations ends all of them. Walking is a bool toggle read back
 * through IsWalk.
 */
namespace Planet.View.Entity
{
    using System;

    using Model.Map.Item;

    using Uniject;

    public interface IPlayerHandView : ITestableComponent
    {
        event Action AnimationHitTargetBlock;

        event Action AnimationEat;

        event Action AnimationWalk;

        bool IsWalk { get; }

        ItemStack ItemStack { get; set; }

        void BuildAnimation(bool once);

        void DigAnimation(bool once);

        void EatAnimation (bool once);
        
        void StopBuildAnimation();

        void StopDigAnimation();

        void StopEatAnimation();
        
        void StopAllAnimations();

        void WalkAnimation(bool state);
        
        /// <summary>
        /// Takes a float shade coefficient, while IEnemyView.SetColor takes a byte light level and
        /// a Color.
        /// </summary>
        void ChangeLightLevel(float shadeCoeff);

        void UpdateSkin();
    }
}
