/*
 * Base contract for HUD parts: a Ready event and a DeadArea rectangle.
 */
using System;
using UnityEngine;

namespace Planet.Controller.Game.HUD
{
	public interface IBaseHUDController : IBaseViewController
	{
		event Action Ready;
		Rect DeadArea { get; }
	}
}
