/*
 * In-game menu window that turns each of its six buttons into a ButtonClicked event carrying the
 * matching GameMenuButtonType, leaving the response to subscribers. A blocking collider anchored
 * to the UI root reports its clicks as Back, the same as the back-to-game button. Button captions
 * come from LangResources in UpdateLocalization.
 */
namespace Planet.View.GameMenu
{
	using System;
	using Enums;
	using Tools.NGUIExtensions;
	using UIRootInheritor;
	using Uniject;
	using Uniject.Impl;
	using UnityEngine;

	public class GameMenuView : InteractableViewBase, IGameMenuView
	{
		public GameMenuView([Resource("Prefabs/View/Game/GameMenu", ScenePath = "UI Root/Game/Windows")] TestableGameObject obj, IUIRootInheritor uiRoot) : base(obj)
		{
			_backGameButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.Back);
			_mapButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.Map);
			_playerListButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.PlayerList);
			_optionsButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.Options);
			_clearChatButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.ClearChat);
			_quitButton.Clicked += () => OnButtonClicked(Enums.View.GameMenuButtonType.Quit);

			_blockingCollider.SetUnifiedAnchor(uiRoot.Transform);
			UIEventListener.Get(_blockingCollider.gameObject).onClick += go => OnButtonClicked(Enums.View.GameMenuButtonType.Back);
		}

		public event Action<Enums.View.GameMenuButtonType> ButtonClicked;

		/// <summary>
		/// Reassigns all six captions from LangResources.Common, so the labels follow the current
		/// language each time this override runs.
		/// </summary>
		protected override void UpdateLocalization()
		{
			_backGameButton.Text = LangResources.Common.BackToGame;
			_mapButton.Text = LangResources.Common.Map;
			_playerListButton.Text = LangResources.Common.PlayersList;
			_optionsButton.Text = LangResources.Common.Options;
			_clearChatButton.Text = LangResources.Common.ClearChat;
			_quitButton.Text = LangResources.Common.QuitToTitle;
		}

		/// <summary>
		/// If no one has subscribed, the click is dropped.
		/// </summary>
		private void OnButtonClicked(Enums.View.GameMenuButtonType buttonType)
		{
			if (ButtonClicked != null)
			{
				ButtonClicked(buttonType);
			}
		}

		[Specify("Content/1.BackToGameButton")]
		private UIButtonAdv _backGameButton = null;
		[Specify("Content/5.ClearChatButton")]
		private UIButtonAdv _clearChatButton = null;
		[Specify("Content/2.Map")]
		private UIButtonAdv _mapButton = null;
		[Specify("Content/4.OptionsButton")]
		private UIButtonAdv _optionsButton = null;
		[Specify("Content/3.PlayersListButton")]
		private UIButtonAdv _playerListButton = null;
		[Specify("Content/6.QuitButton")]
		private UIButtonAdv _quitButton = null;
		[Specify("BlockingCollider")]
		private UIWidget _blockingCollider = null;
	}
}
