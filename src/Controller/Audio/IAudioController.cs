/*
 * Sound playback contract for game actions. Block-dependent sounds take a byte block id or
 * material id, and the water and lava flow sounds each have a matching stop call.
 */
namespace Planet.Controller.Audio
{
	public interface IAudioController
	{
		void StopWaterFlow();
		void StopLavaFlow();
		void PlayAppeared(byte material);
		void PlayButtonClick();
		void PlayGrounded();
		void PlayHit(byte blockId);
		void PlayJump();
		void PlayPickup();
		void PlayStep(byte blockId);
		void PlayPutBlock();
		void PlayRemoveBlock();
		void PlayDoorOpen();
		void PlayGurgleWater();
		void PlayWaterFlow();
		void PlayLavaFlow();
		void PlayDoorClose();

		void PlayPhotoShoot();
	}
}
