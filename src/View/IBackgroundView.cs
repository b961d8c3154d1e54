/*
 * Background view whose fade sprite toggle has an alpha that defaults to 0.4.
 */
namespace Planet.View
{
    using Uniject;

    public interface IBackgroundView : ITestableComponent, IView
    {
        void SetFadeSpriteState(bool state, float alpha = 0.4f);
    }
}
