// Stand-in for Unity's Animation and AnimationClip (engine not rebuilt): playing lasts the clip's length in scaled time, then stops; nothing is animated.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		[SerializeField] float mLength;

		public float length { get { return mLength; } set { mLength = value; } }
	}

	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip mClip;
		bool mIsPlaying;
		float mEndTime;

		public AnimationClip clip { get { return mClip; } set { mClip = value; } }
		public bool isPlaying { get { return mIsPlaying && Time.time < mEndTime; } }

		public bool Play()
		{
			if (mClip == null) return false;
			mIsPlaying = true;
			mEndTime = Time.time + mClip.length;
			return true;
		}

		public void Stop() { mIsPlaying = false; }
	}
}
