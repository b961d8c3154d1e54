/*
 * Drives a colour tween on a fading sprite so the background overlay fades between fully
 * transparent white and a chosen alpha. The constructor starts a fade-out at once, and
 * SetFadeSpriteState later picks the direction by swapping the tween's from and to colours before
 * restarting it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Background
{
	public class BackgroundView : ViewBase, ITestableComponent, IBackgroundView
	{
		private readonly Color _fadeFrom = new Color(1f, 1f, 1f, 0f);
        private Color _fadeTo = new Color(1f, 1f, 1f, 0.4f);
		[Specify("FadingSprite")]
		private TweenColor _fadingSprite;

		public BackgroundView([Resource("Prefabs/View/MainMenu/Background", ScenePath = "UI Root/MainMenu")] TestableGameObject obj)
			: base(obj)
		{
			SetFadeSpriteState(false, 0.4f);
		}

        public void SetFadeSpriteState(bool state, float alpha = 0.4f)
        {
            _fadeTo.a = alpha;
            if (state)
            {
                _fadingSprite.to = _fadeTo;
                _fadingSprite.from = _fadeFrom;
            }
            else
            {
                _fadingSprite.to = _fadeFrom;
                _fadingSprite.from = _fadeTo;
            }
            // Resetting first makes every call play the whole fade from its start.
            _fadingSprite.ResetToBeginning();
            _fadingSprite.Play(true);
        }
	}
}
