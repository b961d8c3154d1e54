/*
 * Drives the loading screen, which has a progress slider, a cancel button that acts like escape, a
 * fading overlay, and a tip line. Tips cycle through the Tips enum in order. The index of the last
 * tip shown is stored through the options service, so the sequence resumes where it stopped.
 */
using System;
using Planet.Enums;
using Planet.Service.Options;
using Planet.Tools;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using UnityEngine;

namespace Planet.View.ProgressBar {
    public class ProgressBarView : InteractableViewBase, IProgressBarView {
        private readonly IOptionsService _optionsService;

        [Uniject.Impl.Specify("Progress Bar/CancelLoading")]
        private UIButtonAdv _cancelButton;

        [Uniject.Impl.Specify("Progress Bar/TipsBlock/NextIcon")]
        private UIButtonAdv _nextTipButton;

        [Uniject.Impl.Specify("Progress Bar")]
        private UISlider _progressBar;

        [Uniject.Impl.Specify("Progress Bar/TipsBlock")]
        private UISprite _tipsBlock;

        [Uniject.Impl.Specify("Progress Bar/TipsBlock/TipsLabel")]
        private UILabel _tipsLabel;

        [Uniject.Impl.Specify("Fading")]
        private UISprite _fading;

        public ProgressBarView([Uniject.Impl.Resource("Prefabs/View/ProgressBar", ScenePath = "UI Root/Shared")] TestableGameObject obj,
                               IOptionsService optionsService,
                               IUIRootInheritor uiRootInheritor) : base(obj) {
            _optionsService = optionsService;

            _cancelButton.Clicked += OnEscapePressed;
            _nextTipButton.Clicked += OnNextTipClick;

            // Anchors the tips block to the UI root's transform.
            _tipsBlock.SetAnchor(uiRootInheritor.Transform);

            IsFaded = false;
        }

        protected override void UpdateLocalization() {
            _cancelButton.Text = LangResources.Windows.Cancel;
        }

        public void SetProgress(int value) {
            // The slider object is activated on the first progress update, not when the view is
            // built.
            if (!_progressBar.gameObject.activeSelf)
                _progressBar.gameObject.SetActive(true);

            // The value is a percentage: 45 becomes 0.45 on the slider.
            _progressBar.value = value * 0.01f;
            _progressBar.ForceUpdate();
        }

        public void InitTips() {
            _tipsLabel.text = GetNextTip();
        }

        public bool IsFaded {
            set {
                // Moves the fading sprite to depth 500 or -4. In NGUI, higher depths draw over
                // lower ones, so this places the overlay in front of or behind the bar.
                if (value)
                    _fading.depth = 500;
                else
                    _fading.depth = -4;
            }
        }

        private string GetNextTip() {
            var tips = (Tips[])Enum.GetValues(typeof(Tips));

            // Wraps around after the last tip. For example, with 5 tips and last shown 4, the
            // index resets to -1 so the next tip is 0. It relies on the stored value being at
            // least -1.
            if (_optionsService.Options.LastShownTip >= tips.Length - 1)
                _optionsService.SetLastShownTip(-1);

            var tipNumber = _optionsService.Options.LastShownTip + 1;
            // The new index is stored before the lookup, so the next call advances even if this
            // tip has no translation.
            _optionsService.SetLastShownTip(tipNumber);
            var tipKey = tips[tipNumber].ToString();
            string tip;
            // The enum name is the key in the "Tips" section. A missing translation logs an error,
            // and whatever TryGet put in tip is returned.
            if (!LanguageWrapper.TryGet(tipKey, out tip, "Tips"))
                Logger.LogError("Check tips translations!");
            return tip;
        }

        private void OnNextTipClick() {
            _tipsLabel.text = GetNextTip();
        }
    }
}
