using UnityEngine;

/// <summary>
/// Plays the game's sound effects on its AudioSource; the scene holds one with the clips set.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip BoatPlayerLaunch;

	private AudioSource mAudioSource;

	private void Awake()
	{
		Instance = this;
		mAudioSource = GetComponent<AudioSource>();
	}

	public void PlaySfx(AudioClip inClip)
	{
		mAudioSource.clip = inClip;
		mAudioSource.Play();
	}
}
