/*
 * Switches between a menu and a game AudioListener; the game listener is supplied from outside
 * through SetGameAudioListener.
 */
namespace Planet.Service.Audio
{
    using UnityEngine;

    public interface IAudioListenerService
    {
        void SwitchToMenuListener();

        void SwitchToGameListener();

        void SetGameAudioListener(AudioListener audioListener);
    }
}
