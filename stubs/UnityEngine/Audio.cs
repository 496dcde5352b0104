// Stand-in for Unity's AudioSource and AudioClip (engine not rebuilt): a source keeps its clip, mute, pitch, volume and playing state; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip mClip;
		[SerializeField] bool mMute;
		[SerializeField] float mPitch = 1f;
		[SerializeField] float mVolume = 1f;
		bool mIsPlaying;

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public bool mute { get { return mMute; } set { mMute = value; } }
		public float pitch { get { return mPitch; } set { mPitch = value; } }
		public float volume { get { return mVolume; } set { mVolume = value; } }
		public bool isPlaying { get { return mIsPlaying; } }

		public void Play() { mIsPlaying = true; }
		public void Pause() { mIsPlaying = false; }
		public void Stop() { mIsPlaying = false; }
	}
}
