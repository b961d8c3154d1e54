/*
 * Top HUD buttons contract. A single ButtonClick event reports the button type, and it exposes the
 * chat and menu backgrounds, dead areas, chat toggle state and an offset setter.
 */
using System;
using UnityEngine;

namespace Planet.Controller.Game.HUD.TopButtons
{
	public interface ITopButtonsController : IBaseViewController
	{
		event Action<Enums.View.TopButtonsButtonType> ButtonClick;

		UISprite ChatButtonsBackground { get; }

		UISprite MenuButtonsBackground { get; }

		Rect[] DeadAreas { get; }

		void SetToggleChatButtonsState(bool state);

		void SetOffset(int offset);
	}
}
