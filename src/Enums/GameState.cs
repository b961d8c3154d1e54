/*
 * Game state bit flags stored in a byte; All combines the four bits into 15.
 */
using System;
namespace Planet.Enums {
	[Flags]
	public enum GameState : byte {
		Init		= 1 << 0,
		Account		= 1 << 1,
		OnMap		= 1 << 2,
		MainMenu	= 1 << 3,
		All			= Init | Account | OnMap | MainMenu
	}
}
