/*
 * Block interaction contract driven by finger positions. Digging starts and stops, removing and
 * building return a ProcessBlockResult, and events report dig start, dig finish with a float, and
 * selection.
 */
using System;
using Planet.Controller.Input;
using UnityEngine;

namespace Planet.Controller.Game
{
	public interface IBlockInteractionController
	{
		event Action<float> DigFinished;
		event Action DigStarted;
		event Action<bool> Selected;

		void DigStart(Vector2 fingerPosition);
		void DigStop();
		ProcessBlockResult TryRemoveBlock(Vector2 fingerPosition, DigEventArgs digEventArgs);
		void HighlightBlock(bool state, Vector2 fingerPosition);
		ProcessBlockResult Build(Vector2 fingerPosition);
	}
}
