/*
 * Store screen view. Its child widgets are bound by path through Specify attributes, and it shows
 * the coin count above a scrollable grid of items. The back button calls the base OnEscapePressed,
 * and the coins button raises StoreTypeChanged. The two-argument Update picks the item panel's
 * bottom anchor according to whether the remove-ads label shows, then refreshes the coins and the
 * layout, while SetStoreMode and DisableMoreCoinsButton only switch the coins button background.
 */
using static Planet.Enums.LangResources;
using Planet.Enums.View.Store;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Store
{
	internal class StoreView : InteractableViewBase, IStoreView
	{
		[Specify("BackButton")]
		private UIButtonAdv _backButton;
		[Specify]
		private UISprite _background;
		[Specify("Header/Coins/Background/CountLabel")]
		private UILabel _coinsLabel;
		[Specify("Items/Grid")]
		private UIGrid _grid;
		[Specify("Header/Label")]
		private UILabel _label;
		[Specify("RemoveAdsLabel")]
		private UILabel _removeAdsLabel;
		[Specify("Header/Coins")]
		private UIButtonAdv _moreCoinsButton;
		/// <summary>
		/// _scrollView and _uiPanel both bind to the same Items object, seen through two
		/// components.
		/// </summary>
		[Specify("Items")]
		private UIScrollView _scrollView;
		[Specify("Items")]
		private UIPanel _uiPanel;

		/// <summary>
		/// Resource names the prefab and the scene path it is placed under. The background is
		/// anchored to the UI root, and the button handlers are attached once, here in the
		/// constructor.
		/// </summary>
		public StoreView(
			[Resource(
				"Prefabs/View/Store/Store",
				ScenePath = "UI Root/Shared")] TestableGameObject obj,
			IUIRootInheritor uiRootInheritor) : base(obj)
		{
			_background.SetAnchor(uiRootInheritor.Transform);
			_backButton.Clicked += BackButtonOnClicked;
			_moreCoinsButton.Clicked += MoreCoinsButtonOnClicked;
		}

		public event System.Action StoreTypeChanged;

		public ITransform StoreItemsTransform
		{
			// Each read wraps the grid's game object in a new UnityTransform.
			get { return new UnityTransform(_grid.gameObject); }
		}

		public void Update(long coins)
		{
			_coinsLabel.text = coins.ToString();

			// The grid is repositioned and the scroll view reset after each count update, so a
			// changed item set is laid out again from the start.
			_grid.Reposition();
			_scrollView.ResetPosition();
		}

		public void Update(long coins, bool removeAdsWithAnyPurchase)
		{
			// The panel's bottom edge is anchored to the remove-ads label when it is shown, and to
			// the back button otherwise; ResetAndUpdateAnchors must follow so the new target takes
			// effect before the layout refresh.
			if (removeAdsWithAnyPurchase)
			{
				_removeAdsLabel.enabled = true;
				_uiPanel.bottomAnchor.target = _removeAdsLabel.transform;
			}
			else
			{
				_removeAdsLabel.enabled = false;
				_uiPanel.bottomAnchor.target = _backButton.transform;
			}

			_uiPanel.ResetAndUpdateAnchors();

			Update(coins);
		}

		public void DisableMoreCoinsButton()
		{
			_moreCoinsButton.Background.enabled = false;
		}

		public void SetStoreMode(StoreType storeType)
		{
			switch (storeType)
			{
				case StoreType.Exchange:
					_moreCoinsButton.Background.enabled = true;
					break;
				case StoreType.Purchase:
					_moreCoinsButton.Background.enabled = false;
					break;
				default:
					// Any StoreType other than Exchange and Purchase throws, so every new store
					// type needs its own case here.
					throw new System.ArgumentOutOfRangeException("storeType");
			}
		}

		private void BackButtonOnClicked()
		{
			OnEscapePressed();
		}

		private void MoreCoinsButtonOnClicked()
		{
			OnStoreTypeChanged();
		}

		protected override void UpdateLocalization()
		{
			// Texts are set before base.UpdateLocalization, which ViewBase calls on Initialize and
			// on each language change.
			_label.text = Planet.Enums.LangResources.Store.Name;
			_backButton.Label.text = Windows.Back;
			_removeAdsLabel.text = Planet.Enums.LangResources.Store.RemoveAdsMessage;
			base.UpdateLocalization();
		}

		private void OnStoreTypeChanged()
		{
			// StoreTypeChanged is raised only when a handler is attached.
			if (StoreTypeChanged != null)
				StoreTypeChanged();
		}
	}
}
