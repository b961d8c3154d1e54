/*
 * Top-level HUD contract that gathers chat, system messages, position info, teleports, tool
 * buttons and media sharing behind one interface. It raises events for sent chat, closing,
 * quitting, teleports to spawn, a chunk or a player id, tool button clicks, media share actions
 * and input state changes. It accepts chat, system message and position updates, and it exposes a
 * list of dead-area rectangles along with hotbar size and banner ad offset.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Game.HUD.MediaShare;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Tools.Map;
using Planet.View.Game.HUD.MediaShare;
using Planet.View.Shared.ToolButton;
using UnityEngine;

namespace Planet.Controller.Game.HUD
{
	public interface IHUDController
	{
		event Action<string> ChatMessageSent;
		event Action Closed;
		event Action QuitMenuItemPressed;
		event Action Ready;

		event Action TeleportToSpawn;
		event Action<Vector2i> TeleportToChunk;
		event Action<long> TeleportToPlayer;
		event Action<IToolButton> ToolButtonClicked;
		event Action<bool> HudControllerStateChanged;
		event Action<MediaShareAction> MediaShareActionPerformed;
		event Action<bool> UserInputStateChanged;
		List<Rect> DeadAreas { get; }
		int HotBarSize { get; }
		int BannerAdsVerticalOffset { get; }
		void AddChatMessage(int playerId, string name, string message);

		/// <summary>
		/// Adds system message with default color.
		/// </summary> 
		void AddSystemMessage(string message);

		/// <summary>
		/// Overload of AddSystemMessage that takes an explicit colour instead of the default one.
		/// </summary>
		void AddSystemMessage(string message, Color color);
		void Close();
		void Show(bool initialize = false);

		/// <summary>
		/// ttl is a long here, while IPositionInfoController takes a TimeSpan; local and world
		/// positions are optional and default to null.
		/// </summary>
		void UpdatePositionInfo(float yaw, Vector2i chunkPosition, long ttl, Vector3i? localPosition = null, Vector3i? worldPosition = null);
		void UserInputServiceOnEscapePressed();
		void ClearChatMessages();
		/// <summary>
		/// offset defaults to 50; realPixels selects whether the value is read as real pixels.
		/// </summary>
		void SetTopElementsOffset(int offset = 50, bool realPixels = false);
		void EnableRecordingVideo();
		void ResetVideoRecording();
	}
}
