/*
 * Game clock contract. Init sets the tick count and Tick fires per tick, while custom
 * subscriptions run an action at a given period. The clock can pause and resume, and it reports
 * the day phase as sunrise, day, sunset or night.
 */
using System;
using Planet.Tools;

namespace Planet.Controller
{
	public interface ITimeController
	{
		#region pause

		event Action Tick;
		void Init(long ticks);
		bool Paused { get; }
		long Ticks { get; }
		int DayTicks { get; }
		float ElapsedPartialTicks { get; }

		/// <summary>
		/// Get time taking in account server ticks.
		/// </summary>
		TimeDate Now { get; }

		void SubscribeToTicksCustom(Action action, int period);
		/// <summary>
		/// period defaults to -1 when the caller names no period.
		/// </summary>
		void UnsubscribeFromTicksCustom(Action action, int period = -1);
		void PauseTime();

		void ResumeTime();

		#endregion

		#region day & night

		bool IsSunRise();
		bool IsNight();
		bool IsSunSet();
		bool IsDay();

		#endregion
	}
}
