/*
 * Turns the outcome of one input step into sound effects, with one clip for each kind of event
 * that the InputProcessingResult reports. Several clips can play from a single call. Movement uses
 * its own AudioSource with a random pitch. Every other clip shares a second source, and most of
 * them start after a short delay run through a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundEffectsAudioPlayer : MonoBehaviour
{
	public AudioSource moveAudioSource;
	public AudioSource otherAudioSource;
	public AudioClip moveAudioClip;
	public AudioClip mergeAudioClip;
	public AudioClip divisionAudioClip;
	public AudioClip toggleSplitModeAudioClip;
	public AudioClip objectiveClearedAudioClip;
	public AudioClip levelCompletedAudioClip;
	public AudioClip doorCloseAudioClip;
	public AudioClip hitPillowAudioClip;
	public AudioClip unlockLockAudioClip;
	public AudioClip sickPoolHitAudioClip;
	public AudioClip sicknessHitAudioClip;
	public AudioClip deathAudioClip;

	public float moveAudioMinPitch = 0.8f;
	public float moveAudioMaxPitch = 1.5f;

	/// <summary>
	/// The checks are independent rather than else-if, so a step with both a move and a merge plays
	/// both sounds, with the merge on the other source.
	/// </summary>
	public void PlaySoundForInputProcessingResult (InputProcessingResult result)
	{
		if (result.WasAnyMovementPerformed ()) {
			this.PlayMoveAudio ();
		}
		if (result.WasAnyMergePerformed ()) {
			this.PlayMergeAudio ();
		}
		if (result.WasAnyDivisionPerformed ()) {
			this.PlayDivisionAudio ();
		}
		if (result.WasAnyObjectiveCleared ()) {
			this.PlayClearedObjectiveAudio ();
		}
		if (result.WasAnyPathBlockerClosed ()) {
			this.PlayPathBlockerClosedAudio ();
		}
		if (result.WasAnyPillowHit ()) {
			this.PlayPillowHitAudio ();
		}
		if (result.WasAnyLockUnlocked ()) {
			this.PlayLockUnlockedAudio ();
		}
		if (result.WasAnySickPoolHit ()) {
			this.PlaySickPoolHitAudio ();
		}
		if (result.DidAnySicknessHit ()) {
			this.PlaySicknessHitAudio ();
		}
		if (result.WasAnyDeath ()) {
			this.PlayDeathAudio ();
		}
	}

	public void PlayLevelCompletedAudio ()
	{
		this.otherAudioSource.PlayOneShot (this.levelCompletedAudioClip);
	}

	// Game state triggered audio

	public void PlayMoveAudio ()
	{
		// With float arguments, Random.Range includes both ends, so with the defaults the pitch
		// falls anywhere from 0.8 to 1.5. Changing the pitch also affects a move clip that is
		// still playing on this source.
		this.moveAudioSource.pitch = UnityEngine.Random.Range (moveAudioMinPitch, moveAudioMaxPitch);
		this.moveAudioSource.PlayOneShot (this.moveAudioClip);
	}

	public void PlayMergeAudio ()
	{
		this.otherAudioSource.PlayOneShot (this.mergeAudioClip);
	}

	public void PlayDivisionAudio ()
	{
		this.otherAudioSource.PlayOneShot (this.divisionAudioClip);
	}

	public void ToggleSplitAudio ()
	{
		this.otherAudioSource.PlayOneShot (this.toggleSplitModeAudioClip);
	}

	public void PlayClearedObjectiveAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.objectiveClearedAudioClip, 0.3f);
	}

	public void PlayPathBlockerClosedAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.doorCloseAudioClip, 0.5f);
	}

	public void PlayPillowHitAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.hitPillowAudioClip, 0.1f);
	}
	
	public void PlayLockUnlockedAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.unlockLockAudioClip, 0.1f);
	}

	public void PlaySickPoolHitAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.sickPoolHitAudioClip, 0.1f);
	}

	public void PlaySicknessHitAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.sicknessHitAudioClip, 0.3f);
	}

	public void PlayDeathAudio ()
	{
		PlayDelayed (this.otherAudioSource, this.deathAudioClip, 0.3f);
	}

	/// <summary>
	/// Each call starts its own coroutine, so overlapping delays never cancel one another. Pending
	/// sounds are dropped if this GameObject is destroyed or deactivated first.
	/// </summary>
	void PlayDelayed(AudioSource source, AudioClip clip, float delay) {
		StartCoroutine (PlayDelayedRoutine (source, clip, delay));
	}

	IEnumerator PlayDelayedRoutine (AudioSource source, AudioClip clip, float delay) {
		yield return new WaitForSeconds(delay);
		source.PlayOneShot (clip);
	}
}
