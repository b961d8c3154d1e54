/*
 * Chat window contract: Initialize sets width, collider width, size limits, pivot and parent
 * sprite, and Add appends a message by player id and name. Toggle returns a bool, and
 * MessageClicked carries an int and a string.
 */
using System;
using UnityEngine;

namespace Planet.Controller.Game.HUD.ChatMessagesWindow
{
	public interface IChatMessagesWindowController : IBaseHUDController
	{
		event Action DeadAreaChanged;
		event Action<int, string> MessageClicked;
		event Action<bool> Resizing;

		event Action ViewAreaShrunk;

		void Add(int playerId, string name, string message);
		void ClearChat();
		void Initialize(int width, int colliderWidth, Vector2 maxSize, int maxVisibleSize, UIWidget.Pivot pivot, UISprite parent);
		bool Toggle();
	}
}
