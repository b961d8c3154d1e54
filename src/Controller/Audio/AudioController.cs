using Planet.Service.Audio;
using Planet.Model.Audio;
using Planet.Model.Options;
using Planet.Tools;
using UnityEngine;

namespace Planet.Controller.Audio
{
    /// <summary>
    /// Контроллер проигрывания звуков
    /// </summary>
    public class AudioController : IAudioController 
    {
        /// <summary>
        /// Plays sound effects at the volume set in the options.
        /// </summary>
        private readonly IAudioService _audioService;

        private readonly IAudio _audio;
        private readonly IOptions _options;

        public AudioController(IAudioService audioService, IAudio audio, IOptions options)
        {
            _audioService = audioService;
            _audio = audio;
            _options = options;
        }

        /// <summary>
        /// An unknown material falls back to the sound set for id 13. With no such set, nothing
        /// plays.
        /// </summary>
        public void PlayMaterialRandomSound(byte material, float volume, float speed)
        {
            if (_audio.MaterialSounds.ContainsKey(material) == false)
            {
                if (_audio.MaterialSounds.ContainsKey(13))
                {
                    material = 13;
                }
                else
                {
                    return;
                }
            }
            // The sound set may be null, which skips playback. An empty array gives a null clip to
            // the audio service.
            AudioClip[] files = _audio.MaterialSounds[material];
            if (files != null)
            {
                _audioService.PlaySoundAudioClip(GetRandomSound(files), _options.SoundVolume, false, volume, speed);
            }
        }

        private AudioClip GetRandomSound(AudioClip[] sounds)
        {
            if (sounds == null || sounds.Length == 0)
            {
                return null;
            }
            return Tools.Tools.GetRandomItem(sounds);
        }

        /// <summary>
        /// Остановить звук льющейся воды
        /// </summary>
        public void StopWaterFlow()
        {
            _audioService.StopAudioClip(_audio.WaterFlow);
        }

        /// <summary>
        /// Остановить звук льющейся лавы
        /// </summary>
        public void StopLavaFlow()
        {
            _audioService.StopAudioClip(_audio.LavaFlow);
        }

        /// <summary>
        /// Воспроизвести звук шагов наступания на блок с ID = blockId.
        /// </summary>
        public void PlayStep(byte blockId)
        {
            // Steps play at one fifth of the options volume. The options volume is also passed
            // separately, so the service may apply it again.
            PlayMaterialRandomSound(blockId, 0.2f * _options.SoundVolume, 1f);
        }

        /// <summary>
        /// Воспроизвести звук открывания двери.
        /// </summary>
        public void PlayDoorOpen()
        {
            _audioService.PlaySoundAudioClip(_audio.DoorOpen, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук установки блока.
        /// </summary>
        public void PlayPutBlock()
        {
            _audioService.PlaySoundAudioClip(_audio.PutBlock, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук удаления блока.
        /// </summary>
        public void PlayRemoveBlock()
        {
            _audioService.PlaySoundAudioClip(_audio.RemoveBlock, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук булькающей воды.
        /// </summary>
        public void PlayGurgleWater()
        {
            _audioService.PlaySoundAudioClip(_audio.Gurgle, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук льющейся воды.
        /// </summary>
        public void PlayWaterFlow()
        {
            _audioService.PlaySoundAudioClip(_audio.WaterFlow, _options.SoundVolume, true);
        }

        /// <summary>
        /// Воспроизвести звук льющейся лавы.
        /// </summary>
        public void PlayLavaFlow()
        {
            _audioService.PlaySoundAudioClip(_audio.LavaFlow, _options.SoundVolume, true);
        }

        /// <summary>
        /// Воспроизвести звук закрывания двери.
        /// </summary>
        public void PlayDoorClose()
        {
            _audioService.PlaySoundAudioClip(_audio.DoorClose, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук удара по блоку с ID = blockId.
        /// </summary>
        public void PlayHit(byte blockId)
        {
            // Hits use the step volume, with the speed lowered to 0.65.
            PlayMaterialRandomSound(blockId, 0.2f * _options.SoundVolume, 0.65f);
        }

        /// <summary>
        /// Воспроизвести звук нажатия кнопки.
        /// </summary>
        public void PlayButtonClick()
        {
            _audioService.PlaySoundAudioClip(_audio.ButtonClick, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук прыжка.
        /// </summary>
        public void PlayJump()
        {
            _audioService.PlaySoundAudioClip(_audio.JumpBegin, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук приземления.
        /// </summary>
        public void PlayGrounded()
        {
            _audioService.PlaySoundAudioClip(_audio.JumpEnd, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук подбора предмета.
        /// </summary>
        public void PlayPickup()
        {
            _audioService.PlaySoundAudioClip(_audio.PickupBlockDrop, _options.SoundVolume, false);
        }

        /// <summary>
        /// Воспроизвести звук появления блока с ID = blockId.
        /// </summary>
        public void PlayAppeared(byte blockId)
        {
            // The volume here is fixed at 1 and not scaled by the options, unlike steps and hits.
            PlayMaterialRandomSound(blockId, 1f, 1f);
        }

        public void PlayPhotoShoot()
        {
            _audioService.PlaySoundAudioClip(_audio.PhotoShoot, _options.SoundVolume, false);
        }
    }
}
