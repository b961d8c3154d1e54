/*
 * Audio clip set: single clips for the button, block, door, jump, water, lava and photo sounds,
 * arrays for gravel, wood, stone, grass, glass and water steps, and MaterialSounds mapping a byte
 * key to an array of clips.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Audio {
	public interface IAudio {
		AudioClip ButtonClick { get; }
		Dictionary<byte, AudioClip[]> MaterialSounds { get; }
		AudioClip PickupBlockDrop { get; }
		AudioClip[] Gravel { get; }
		AudioClip[] Wood { get; }
		AudioClip[] Stone { get; }
		AudioClip[] Grass { get; }
		AudioClip[] Glass { get; }
		AudioClip[] StepsWater { get; }
		AudioClip Gurgle { get; }
		AudioClip WaterFlow { get; }
		AudioClip LavaFlow { get; }
		AudioClip PutBlock { get; }
		AudioClip RemoveBlock { get; }
		AudioClip DoorOpen { get; }
		AudioClip DoorClose { get; }
		AudioClip JumpBegin { get; }
		AudioClip JumpEnd { get; }
		AudioClip PhotoShoot { get; }
	}
}
