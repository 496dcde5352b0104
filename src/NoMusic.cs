/*
 * Wraps the AudioSource on its object as a music player reached through sInstance, which points at
 * whichever instance woke last. A clip is loaded by Resources path, then played, paused, stopped,
 * muted or unloaded.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Prisavio/Sound/NoMusic")]
public class NoMusic : MonoBehaviour 
{
    #region Public Variables

    public static NoMusic sInstance;

    #endregion

    #region Private Variables

    private AudioSource mAudioSource;

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        sInstance = this;

        mAudioSource = GetComponent<AudioSource>();
    }

    #endregion

    #region Public Methods

    public void LoadMusic(string inFileDir)
    {
        // The as-cast leaves clip null when the path finds nothing or the asset is not an
        // AudioClip.
        mAudioSource.clip = Resources.Load(inFileDir) as AudioClip;
    }

    public void Mute(bool inIsMute)
    {
        mAudioSource.mute = inIsMute;
    }

    public void Play()
    {
        mAudioSource.Play();
    }

    public void Pause()
    {
        mAudioSource.Pause();
    }

    public void Stop()
    {
        mAudioSource.Stop();
    }

    public void UnloadMusic()
    {
        mAudioSource.clip = null;
    }

    #endregion
}
