/*
 * Base for views built around a game object. The constructor fixes label fonts, resets the scale
 * to one and starts the view hidden. Initialize, which Ninject calls through IInitializable after
 * injection, subscribes to localization changes and applies the texts. OnDestroy unsubscribes and
 * raises Destroyed, and Show(zIndex) shifts all child widget depths to layer one view over
 * another.
 */
using System;
using Ninject;
using Planet.Service.Localization;
using Planet.Tools;
using Uniject;
using Uniject.Impl;

namespace Planet.View
{
	public abstract class ViewBase : TestableComponent, IInitializable, IView
	{
		protected ViewBase(TestableGameObject obj) : base(obj)
		{
			// Casts to UnityGameObject, so the constructor needs that concrete wrapper.
			var gameObjectTransform = ((UnityGameObject) obj).obj.transform;
			gameObjectTransform.ChangeLabelFont();
			gameObjectTransform.localScale = UnityEngine.Vector3.one;
			Obj.SetActive(false);
		}

		public event System.Action Destroyed;

		[Ninject.Inject]
		public ILocalizationService LocalizationService { get; set; }


		#region IView implementation

		private void LocalizationServiceOnLocalizationChanged()
		{
			UpdateLocalization();
		}

		protected virtual void UpdateLocalization()
		{
		}

		public virtual bool IsShown
		{
			get { return Obj.activeSelf; }
		}

		public virtual void Close()
		{
			Obj.SetActive(false);
		}

		public override void OnDestroy()
		{
			// The null check covers a view destroyed before LocalizationService was injected.
			if (LocalizationService != null)
				LocalizationService.LocalizationChanged -= LocalizationServiceOnLocalizationChanged;

			if (Destroyed != null)
				Destroyed();

			base.OnDestroy();
		}

		public virtual void Show()
		{
			Obj.SetActive(true);
		}

		public virtual void Show(int zIndex)
		{
			Show();
			// Example: zIndex 2 adds 200 to each widget's depth. The shift is added to the current
			// depth, so calling Show(zIndex) again raises the depths further.
			AdjustDepth(zIndex*100);
		}

		#endregion

		protected void AdjustDepth(int adjustment)
		{
			// Passing true includes inactive children, so widgets under hidden objects are shifted
			// as well.
			var widgets = ((UnityGameObject) Obj).obj.gameObject.GetComponentsInChildren<UIWidget>(true);

			foreach (UIWidget widget in widgets)
			{
				widget.depth += adjustment;
			}
		}

		/// <summary>
		/// Relies on LocalizationService already being injected; texts are applied once here and
		/// then again on each LocalizationChanged.
		/// </summary>
		public void Initialize()
		{
			LocalizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;
			UpdateLocalization();
		}
	}
}
