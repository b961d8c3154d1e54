/*
 * Collects the game's sound clips in one object. Each clip is loaded from the resource path named
 * on its constructor parameter. Single clips are stored as they are, and variants of one sound are
 * grouped into arrays. A byte-keyed table maps keys to those arrays so callers can look up a sound
 * set by key. The constants hold speed and volume pairs for plain playback, steps and hits.
 */
using System.Collections.Generic;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Model.Audio
{
    public class Audio : IAudio
	{
        /// <summary>
        /// Plain playback runs at full speed and full volume. Steps keep normal speed at 0.2
        /// volume, and hits are slowed to 0.65 at 0.2 volume.
        /// </summary>
        public const float NormalSpeed = 1f;
        public const float NormalVolume = 1f;
        public const float StepBlockSpeed = 1f;
        public const float StepBlockVolume = 0.2f;
        public const float HitBlockSpeed = 0.65f;
        public const float HitBlockVolume = 0.2f;

        /// <summary>
        /// Every parameter is filled from the Resources path in its Resource attribute when the
        /// container builds this object.
        /// </summary>
        public Audio([Resource("Audio/button-30")] AudioClip buttonClick, [Resource("Audio/door_open")] AudioClip doorOpen,
                     [Resource("Audio/door_close")] AudioClip doorClose, [Resource("Audio/jump")] AudioClip jumpBegin,
                     [Resource("Audio/grounded")] AudioClip jumpEnd, [Resource("Audio/pop")] AudioClip pickupBlockDrop,
                     [Resource("Audio/glass")] AudioClip glass, [Resource("Audio/wood1")] AudioClip wood1,
                     [Resource("Audio/wood2")] AudioClip wood2, [Resource("Audio/wood3")] AudioClip wood3,
                     [Resource("Audio/wood4")] AudioClip wood4, [Resource("Audio/stone1")] AudioClip stone1,
                     [Resource("Audio/stone2")] AudioClip stone2, [Resource("Audio/stone3")] AudioClip stone3,
                     [Resource("Audio/stone4")] AudioClip stone4, [Resource("Audio/gravel1")] AudioClip gravel1,
                     [Resource("Audio/gravel2")] AudioClip gravel2, [Resource("Audio/gravel3")] AudioClip gravel3,
                     [Resource("Audio/gravel4")] AudioClip gravel4, [Resource("Audio/grass1")] AudioClip grass1,
                     [Resource("Audio/grass2")] AudioClip grass2, [Resource("Audio/grass3")] AudioClip grass3,
                     [Resource("Audio/grass4")] AudioClip grass4, [Resource("Audio/photoshoot")] AudioClip photoShoot,
                     [Resource("Audio/gurgle")] AudioClip gurgle, [Resource("Audio/water")] AudioClip water,
                     [Resource("Audio/lava")] AudioClip lava, [Resource("Audio/put_block")] AudioClip putBlock,
                     [Resource("Audio/remove_block")] AudioClip removeBlock,
                     [Resource("Audio/steps_water")] AudioClip stepsWater)
        {
            ButtonClick = buttonClick;
            DoorOpen = doorOpen;
            DoorClose = doorClose;
            JumpBegin = jumpBegin;
            JumpEnd = jumpEnd;
            PickupBlockDrop = pickupBlockDrop;
            Gurgle = gurgle;
            WaterFlow = water;
            LavaFlow = lava;
            PutBlock = putBlock;
            RemoveBlock = removeBlock;
            // Single clips are wrapped in one-element arrays, so every value in MaterialSounds is
            // an array of length 1 or 4.
            StepsWater = new[] {stepsWater};
            Glass = new[] {glass};
            Wood = new[] {wood1, wood2, wood3, wood4};
            Stone = new[] { stone1, stone2, stone3, stone4 };
            Gravel = new[] { gravel1, gravel2, gravel3, gravel4 };
            Grass = new[] { grass1, grass2, grass3, grass4 };
            PhotoShoot = photoShoot;
            // Several keys share one array instance: five keys map to Grass, four to Wood, six to
            // Stone, two to Gravel, and one each to Glass and StepsWater, for 19 in all. Adding a
            // key twice would make Add throw ArgumentException.
            var materials = new Dictionary<byte, AudioClip[]>();
            materials.Add(20, Glass);
            materials.Add(31, Grass);
            materials.Add(18, Grass);
            materials.Add(81, Grass);
            materials.Add(103, Grass);
            materials.Add(234, Grass);
            materials.Add(17, Wood);
            materials.Add(53, Wood);
            materials.Add(5, Wood);
            materials.Add(72, Wood);
            materials.Add(109, Stone);
            materials.Add(70, Stone);
            materials.Add(67, Stone);
            materials.Add(1, Stone);
            materials.Add(98, Stone);
            materials.Add(12, Gravel);
            materials.Add(24, Stone);
            materials.Add(13, Gravel);
            materials.Add(8, StepsWater);
            // A key with no entry is simply absent, so callers need TryGetValue or ContainsKey to
            // avoid KeyNotFoundException.
            MaterialSounds = materials;
        }

        public AudioClip ButtonClick { get; private set; }

        public Dictionary<byte, AudioClip[]> MaterialSounds { get; private set; }

        public AudioClip PhotoShoot { get; private set; }

        public AudioClip PickupBlockDrop { get; private set; }

        public AudioClip DoorOpen { get; private set; }

        public AudioClip DoorClose { get; private set; }

        public AudioClip[] Gravel { get; private set; }

        public AudioClip[] Wood { get; private set; }

        public AudioClip[] Stone { get; private set; }

        public AudioClip[] Grass { get; private set; }

        public AudioClip[] Glass { get; private set; }

        public AudioClip[] StepsWater { get; private set; }

        public AudioClip Gurgle { get; private set; }

        public AudioClip WaterFlow { get; private set; }

        public AudioClip LavaFlow { get; private set; }

        public AudioClip PutBlock { get; private set; }

        public AudioClip RemoveBlock { get; private set; }

        public AudioClip JumpBegin { get; private set; }

        public AudioClip JumpEnd { get; private set; }
    }
}
