/*
 * Plays clips through pooled sound source views and keeps every view in use in a list, so clips
 * can be found by name, restarted, stopped or returned to the pool. Delayed starts and the
 * automatic release of one-shot clips both go through the delayed-start launcher, with delays in
 * milliseconds. Pausing and resuming set the global AudioListener pause flag rather than touching
 * individual sources.
 */
using System.Collections.Generic;
using Planet.Controller;
using Planet.Model.Options;
using Planet.Tools.Pool;
using Planet.View.Audio;
using UnityEngine;

namespace Planet.Service.Audio
{
	public class AudioService : IAudioService
	{
		private readonly GameObjectPool<SoundSourceView> _audioPool;
		private readonly List<ISoundSourceView> _soundSources = new List<ISoundSourceView>();
		private readonly IDelayedStartLauncher _delayedStartLauncher;
		private readonly IOptions _options;
		/// <summary>
		/// Maps each pooled view to the id of its latest play, so that a release callback from an
		/// earlier play of a reused view does nothing.
		/// </summary>
		private readonly Dictionary<ISoundSourceView, int> _playIds = new Dictionary<ISoundSourceView, int>();
		private int _playCounter;

		public AudioService(IOptions options, IDelayedStartLauncher delayedStartLauncher, IGameObjectPoolFactory poolFactory)
		{
			_options = options;
			_delayedStartLauncher = delayedStartLauncher;
			_audioPool = poolFactory.CreateSoundSourcePool();
		}

		public bool IsPlaying(AudioClip clip)
		{
			// Matches by clip name, not by reference, so different clip objects with the same name
			// count as the same clip.
			return _soundSources.Find((ISoundSourceView c) => c.Source.clip.name == clip.name) != null;
		}

		public float PlaySoundAudioClip(AudioClip clip, float volume, bool isLoop = false, float delay = 0, float pitch = 1.0f)
		{
			if (_options.IsSoundEnabled && clip != null)
			{
				if (delay > 0)
				{
					_delayedStartLauncher.PerformAction(() =>
					{
						PlayAudioClip(clip, isLoop, volume, pitch);
					}, (int) (delay*1000), true);
				}
				else
				{
					PlayAudioClip(clip, isLoop, volume, pitch);
				}
				// Returns the clip length even when the play is delayed or reuses a looping
				// source; returns 0 when sound is off or the clip is null.
				return clip.length;
			}
			return 0;
		}

		private void PlayAudioClip(AudioClip clip, bool isLoop = false, float volume = 1.0f, float pitch = 1.0f)
		{
			var existedAudio = _soundSources.Find((ISoundSourceView r) => r.Source.clip.name == clip.name);
			// Every one-shot play takes a new source; a looping clip whose name is already tracked
			// reuses that source and is restarted only if it has stopped.
			if (existedAudio == null || isLoop == false)
			{
				var source = _audioPool.Get();
				source.Play(clip, isLoop, volume, pitch);
				_soundSources.Add(source);
				var playId = ++_playCounter;
				_playIds[source] = playId;
				if (!isLoop)
					_delayedStartLauncher.PerformAction(() =>
					{
						// Example: plays 5 then 7 on one view leave 7 stored, so the callback from
						// play 5 skips the Put; Remove also returns false if StopAudioClip already
						// took the view out.
						if (_playIds[source] == playId && _soundSources.Remove(source))
							_audioPool.Put(source);
					}, (int)(clip.length*1000), true);
			}
			else
			{
				if (!existedAudio.Source.isPlaying)
				{
					existedAudio.Source.Play();
				}
			}
		}
		
		public void PlaySounds()
		{
			for (int i = 0; i < _soundSources.Count; i++)
			{
				_soundSources[i].Source.Play();
			}
		}

		public void PauseSounds()
		{
			AudioListener.pause = true;
		}

		public void ResumeSounds()
		{
			AudioListener.pause = false;
		}

		public void StopAudioClip(AudioClip clip)
		{
			var source = _soundSources.Find((ISoundSourceView r) => r.Source.clip.name == clip.name);
			if (source == null)
				return;
			_soundSources.Remove(source);
			// Only the first tracked source with a matching clip name is released; the cast relies
			// on every tracked view having come from the SoundSourceView pool.
			_audioPool.Put((SoundSourceView)source);
		}

		public void StopSounds()
		{
			for (int i = 0; i < _soundSources.Count; i++)
			{
				_soundSources[i].Source.Stop();
			}
		}
	}
}
