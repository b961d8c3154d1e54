/*
 * Keeps a menu AudioListener, marked with Specify, and a game AudioListener set later, and
 * switches by disabling one before enabling the other. SetGameAudioListener must run before either
 * switch method, since both dereference the game listener.
 */
using Planet.Model.Options;
using Planet.Tools.Pool;
using Planet.View.Audio;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.Audio
{
	public class AudioListenerService : TestableComponent, IAudioListenerService
	{
		[Specify("")]
		private AudioListener _menuAudioListener;
		private AudioListener _gameAudioListener;
		public AudioListenerService([Specify("Scripts")] TestableGameObject obj)
			:base(obj)
		{
		}

		public void SwitchToMenuListener()
		{
			_gameAudioListener.enabled = false;
			_menuAudioListener.enabled = true;
		}
		public void SwitchToGameListener()
		{
			_menuAudioListener.enabled = false;
			_gameAudioListener.enabled = true;
		}
		public void SetGameAudioListener(AudioListener audioListener)
		{
			_gameAudioListener = audioListener;
		}
	}
}
