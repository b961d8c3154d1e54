/*
 * Detects a previous crash through a persisted ApplicationIsStarted flag, which is set and saved
 * at start, cleared on quit and set to the focus state whenever focus changes. If the flag is
 * still set when the service starts, the last session is treated as crashed: the crash flags are
 * set, the chunklet look radius is lowered by one with its old and new values recorded, and a
 * Flurry event is logged. A memory warning logs memory figures once, then forces garbage
 * collection and unloads unused assets.
 */
using System.Collections.Generic;
using Planet.Service.Options;
using Planet.Tools;
using Planet.View.CrashWatcher;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Logger = Planet.Tools.Logger;

namespace Planet.Service.CrashWatcher
{
	public class CrashWatcherService : TestableComponent, ICrashWatcherService
	{
		
		public bool CrashedLastTime { get; private set; }
		public bool DontShowRateUs { get; private set; }
		public int StartLookRadius { get; private set; }
		public int FinalLookRadius { get; private set; }
		
		
		[Specify("")]
		private readonly Planet.View.CrashWatcher.CrashWatcher _crashWatcher;
		private readonly IOptionsService _optionsService;

		public CrashWatcherService([Resource("Prefabs/CrashWatcher")] TestableGameObject obj, IOptionsService optionsService)
			 : base(obj)
		{
			// ApplicationCrashedLastTime reads _optionsService, which is assigned only after these
			// subscriptions.
			_crashWatcher.MemoryWarning += OnMemoryWarning;
			_crashWatcher.CrachedLastTime += ApplicationCrashedLastTime;

			_optionsService = optionsService;
			// Both flags are cleared before ApplicationStarted, which may set them again from the
			// persisted flag.
			DontShowRateUs = false;
			CrashedLastTime = false;
			ApplicationStarted();
		}

		public void ResetCrashFlag()
		{
			CrashedLastTime = false;
		}

		void ApplicationCrashedLastTime()
		{
			Logger.LogError(Logger.LogComponents.Errors, "Crash Watcher Service - ApplicationCrashedLastTime! ");
			CrashedLastTime = true;
			DontShowRateUs = true;
			var lookRadius = _optionsService.Options.ChunkletLookRadius;
			FinalLookRadius = lookRadius;
			StartLookRadius = lookRadius;
			// Example: radius 4 gives StartLookRadius 4 and FinalLookRadius 3; radius 2 leaves
			// both at 2.
			DecrementChunkletLookRadius();
			FinalLookRadius = _optionsService.Options.ChunkletLookRadius;
			Flurry.LogEventWithParameters("ApplicationCrashedLastTime", new Dictionary<string, string>
			                                                            {
			                                                            	{
			                                                            		"DeviceModel", SystemInfo.deviceModel
			                                                            		},
			                                                            	{
			                                                            		"OSversion", SystemInfo.operatingSystem
			                                                            		},
																			{
																				"SystemMemory", SystemInfo.systemMemorySize.ToString()
																			}
			                                                            });

		}

		public override void OnApplicationQuit()
		{
			Logger.Log(Logger.LogComponents.IO, "OnApplicationQuit");
			Logger.Log(Logger.LogComponents.Errors, "Crash Watcher Service - ApplicationEnterBackground 1! " + _optionsService.Options.ApplicationIsStarted);
			// Clearing and saving the flag on a normal quit is what lets the next launch read it
			// as false.
			_optionsService.SetApplicationIsStarted(false);
			_optionsService.Save();
			Logger.Log(Logger.LogComponents.Errors, "Crash Watcher Service - ApplicationEnterBackground 2! " + _optionsService.Options.ApplicationIsStarted);

			base.OnApplicationQuit();
		}

		void ApplicationStarted()
		{
			Logger.Log(Logger.LogComponents.IO, "ApplicationStarted");

			Logger.Log(Logger.LogComponents.Errors, "Crash Watcher Service - ApplicationStarted 1! " + _optionsService.Options.ApplicationIsStarted);
			// A flag that is still true means the last session neither quit nor lost focus after
			// it was last set, so this launch counts it as a crash.
			if (_optionsService.Options.ApplicationIsStarted)
			{
				ApplicationCrashedLastTime();
			}
			
			_optionsService.SetApplicationIsStarted(true);
			_optionsService.Save();
			Logger.Log(Logger.LogComponents.Errors, "Crash Watcher Service - ApplicationStarted 2! " + _optionsService.Options.ApplicationIsStarted);
		}

		void DecrementChunkletLookRadius()
		{
			// The radius never drops below 2 this way: 3 becomes 2, and 2 or less is left
			// unchanged.
			if (_optionsService.Options.ChunkletLookRadius > 2)
			{
				Logger.Log(Logger.LogComponents.Errors, "Crash Watcher Service - DecrementChunkletLookRadius! " + _optionsService.Options.ApplicationIsStarted);
				_optionsService.SetChunkletLookRadius(_optionsService.Options.ChunkletLookRadius - 1);
				_optionsService.Save();
			}
		}

		void OnMemoryWarning()
		{
			// Unsubscribing first means the report, collection and unload run only for the first
			// warning this handler receives.
			_crashWatcher.MemoryWarning -= OnMemoryWarning;
			Flurry.LogEventWithParameters("MemoryWarning", new Dictionary<string, string>
			                            {
			                            	{"DeviceModel", SystemInfo.deviceModel},
			                            	{"OSversion", SystemInfo.operatingSystem},
											{"UnusedMemory", Profiler.GetTotalUnusedReservedMemory().ToString()},
											{"AllocatedMemory", Profiler.GetTotalAllocatedMemory().ToString()},
											{"ReservedMemory", Profiler.GetTotalReservedMemory().ToString()},
											{"SystemMemory", SystemInfo.systemMemorySize.ToString()}
			                            });
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
		}

		public override void OnApplicationFocus(bool focusStatus)
		{
			Logger.Log(Logger.LogComponents.IO, "OnApplicationFocus: "+focusStatus );
			// Losing focus clears the flag and regaining focus sets it, so a session ended while
			// unfocused does not count as a crash at the next start.
			_optionsService.SetApplicationIsStarted(focusStatus);
			_optionsService.Save();
			base.OnApplicationFocus(focusStatus);
		}
	}
}
