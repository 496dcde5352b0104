using UnityEngine;

public class NoSoundEvent
{
    public static void Play(string inAudioSourceName)
    {
        // Without a sound manager in the scene the event is silent.
        if (NoSoundManager.sInstance != null)
            NoSoundManager.sInstance.Play(inAudioSourceName);
    }

    public static void Stop(string inAudioSourceName)
    {
        if (NoSoundManager.sInstance != null)
            NoSoundManager.sInstance.Stop(inAudioSourceName);
    }
}
