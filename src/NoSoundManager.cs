/*
 * Plays named sound effects from a fixed set of AudioSources assigned in the inspector. Awake
 * builds a name-to-index map and caches each source's Transform. Every public method looks a
 * source up by its GameObject name and can move it or set its pitch or volume before acting. A
 * static mute flag is copied onto a source each time it plays and onto all sources by Mute and
 * UnMute, so the setting outlasts this instance.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/Sound/NoSoundManager")]
public class NoSoundManager : MonoBehaviour
{
    #region Public Variable

    public static NoSoundManager sInstance;

    public bool mIsDebugLog = false;
    public AudioSource[] mAudioSources = null;

    #endregion

    #region Private Variable

    /// <summary>
    /// Shared by all instances, so a manager created later still applies the last Mute or UnMute
    /// state the next time it plays a sound.
    /// </summary>
    private static bool sIsMute = false;
    private Dictionary<string, int> mAudioSourceIndexes;
    private Transform[] mTransforms;

    #endregion

    #region Unity Methods

    void Awake()
    {
        sInstance = this;

        mAudioSourceIndexes = new Dictionary<string, int>();
        // mAudioSources must be assigned before Awake. The two arrays run in parallel:
        // mTransforms[i] belongs to mAudioSources[i].
        mTransforms = new Transform[mAudioSources.Length];

        for (int i = 0, length = mAudioSources.Length; i < length; ++i)
        {
            // Sources with the same name overwrite each other here, so only the last one with that
            // name can be reached.
            mAudioSourceIndexes[mAudioSources[i].name] = i;
            mTransforms[i] = mAudioSources[i].transform;
        }
    }

    #endregion

    #region Public Methods

    public void Play(string inAudioSourceName)
    {
        // The log is only a diagnostic; an unknown name still reaches the dictionary indexer
        // below, which throws KeyNotFoundException.
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::Play]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        // The shared mute flag is copied onto the source just before it plays, so a sound started
        // after Mute stays silent.
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].mute = sIsMute;
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].Play();
    }

    public void Play(string inAudioSourceName, Vector3 inPos)
    {
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::Play]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        // Moving the source's Transform sets where a 3D sound is heard. The position stays until
        // another positioned Play moves it.
        mTransforms[mAudioSourceIndexes[inAudioSourceName]].position = inPos;

        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].mute = sIsMute;
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].Play();
    }

    public void Play(string inAudioSourceName, Vector3 inPos, float inPitch)
    {
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::Play]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        // The pitch stays on the source, so a later Play without a pitch keeps it until Pitch or
        // this overload changes it.
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].pitch = inPitch;
        mTransforms[mAudioSourceIndexes[inAudioSourceName]].position = inPos;

        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].mute = sIsMute;
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].Play();
    }

    public void Mute()
    {
        sIsMute = true;

        // Also silences sources that are already playing, not only ones started later.
        foreach (AudioSource audioSource in mAudioSources)
        {
            audioSource.mute = sIsMute;
        }
    }

    public void SetVolume(string inAudioSourceName, float inVolume)
    {
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::SetVolume]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        // Unity clamps AudioSource.volume to the range 0 to 1.
        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].volume = inVolume;
    }

    public void Stop(string inAudioSourceName)
    {
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::Stop]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].Stop();
    }

    public void Pitch(string inAudioSourceName, float inPitch)
    {
        if (mIsDebugLog && !mAudioSourceIndexes.ContainsKey(inAudioSourceName))
        {
            Debug.Log("[NoSoundManager::Pitch]:: AudioSource does not exitst! Please assign AudioSource : " + inAudioSourceName);
        }

        mAudioSources[mAudioSourceIndexes[inAudioSourceName]].pitch = inPitch;
    }

    public void UnMute()
    {
        sIsMute = false;

        foreach (AudioSource audioSource in mAudioSources)
        {
            audioSource.mute = sIsMute;
        }
    }

    #endregion
}
