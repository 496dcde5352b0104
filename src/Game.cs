/*
 * Holds the state of one run and relays game events to other components, which reach it through
 * the static sInstance. Coins, distance and points build up through the Add methods, and the race
 * clock runs from the track's ready event until the first FireGameOver. The Fire methods only
 * re-raise input events, and the brake event is also counted here. FireGameOver stops the clock,
 * folds time, brakes and points into a total score, and updates the high score and distance stats.
 * It then copies results to ProtocolGameOverViewController and only after that raises
 * HandleGameOver.
 */
using UnityEngine;
using System;

public class Game : MonoBehaviour {
	public enum Mode
	{
		kNormal,
		kCow
	};

	public delegate void OnGameBool(bool inBool);
	public delegate void OnGameEvent();
	public delegate void OnGameInt(int inInt);

	public static Game sInstance = null;

	/// <summary>
	/// Copies of the two high stats, refreshed by the change callbacks registered in Awake.
	/// </summary>
	public static int sHighDistance;
	public static int sHighScore;

	public Mode mMode;

	public NoStatInt mHighScoreStat;
	public NoStatInt mHighDisStat;
	/// <summary>
	/// One stat per 100 units of distance; AddDistance picks the entry for the current distance.
	/// </summary>
	public NoStatFloat[] mTrackTimeStats;

	/// <summary>
	/// Set when the track is ready and cleared by the first FireGameOver, which also uses it as a
	/// once-only guard.
	/// </summary>
	private bool mIsTimeRunning;

	private NoStoreKitPurchase mCoinPurchase;

	private float mDistance;
	private float mTime;
	private float mTimeScore;
	private float mTimeBrake;
	private float mTimeFinal;
	private GameCamera mCamera;
	private int mCoins;
	private int mScore;
	private int mStars;
	private int mBrakeCount;
	private NoStatFloat mTrackTimeStat;
	private NoStatInt mMapStarStat;
	private Player mPlayer;
	private Track mTrack;



	public event OnGameBool HandlePause;
	public event OnGameEvent HandleBrake;
	public event OnGameEvent HandleCoinsChanged;
	public event OnGameEvent HandleDisScored;
	public event OnGameEvent HandleGameOver;
	public event OnGameEvent HandleGameReady;
	public event OnGameEvent HandleHighDistance;
	public event OnGameEvent HandleHighScore;
	public event OnGameEvent HandlePointsScored;
	public event OnGameEvent HandleRaceStart;
	public event OnGameEvent HandleTurnLeft;
	public event OnGameEvent HandleTurnRight;
	public event OnGameInt HandleCountdown;

	//--------------------------------Delegate functions-------------------------------
	private void Awake() 
	{
		sInstance = this;
		NoStatManager.SetOnChanged(NoStatManager.ConvertId("Game_HighScore"), OnScoreStatChanged);
		NoStatManager.SetOnChanged(NoStatManager.ConvertId("Game_HighDistance"), OnDistanceStatChanged);

		mTrack = (Track)FindObjectOfType(typeof(Track));
		mPlayer = (Player)FindObjectOfType(typeof(Player));
		mTrack.HandleTrackReady += OnTrackReady;
		// Game listens to its own brake event so each FireBrake is counted in mBrakeCount for the
		// score.
		HandleBrake += OnBrake;
	}
	private void Update() 
	{
		if (mIsTimeRunning)
			mTime += Time.deltaTime;
	}
	//-------------------------------------------------------------------------------

	//--------------------------------Main Functions---------------------------------
	public void AddCoins(int inCoins)
	{
		mCoins += inCoins;
	}
	public void AddDistance(float inDis)
	{
		mDistance += inDis;
		// For example, 250 units gives index 2; with five stats, 1234 units gives 12, which is
		// clamped to the last index 4.
		int aIndex = Mathf.FloorToInt(mDistance / 100);
		if (aIndex >= mTrackTimeStats.Length)
			aIndex = mTrackTimeStats.Length - 1;
		mTrackTimeStat = mTrackTimeStats[aIndex];
	}
	public void AddPoints(int inPoints)
	{
		mScore += inPoints;
	}
	public int GetCoins()
	{
		return mCoins;
	}
	public float GetDistance()
	{
		return mDistance;
	}
	public int GetPoints()
	{
		return mScore;
	}
	public void FireBrake()
	{
		if (HandleBrake != null)
			HandleBrake();
	}
	public void FireTurnLeft()
	{
		if (HandleTurnLeft != null)
			HandleTurnLeft();
	}
	public void FireTurnRight()
	{
		if (HandleTurnRight != null)
			HandleTurnRight();
	}
	public void FirePause(bool inIsPaused)
	{
		if (HandlePause != null)
			HandlePause(inIsPaused);
	}
	public void FireGameOver()
	{
		// The clock stops at the first game over; later calls do nothing.
		if (!mIsTimeRunning)
			return;
		mIsTimeRunning = false;

		// The time parts scale the race time and the brake count by Config's multipliers.
		mTimeScore = mTime * Config.kScoreTimeMultiplier;
		mTimeBrake = mBrakeCount / Config.kBrakeTimeMultiplier;
		mTimeFinal = mTime;
		{
			Debug.Log("Final Time: " + mTime.ToString());
			Debug.Log("Final Time Score: " + mTimeScore.ToString());
			Debug.Log("Final Time Brake: " + mTimeBrake.ToString());
			Debug.Log("Final Time Final: " + mTimeFinal.ToString());


			// Splits the final time into whole minutes and seconds, so 125.4 gives min 2, sec 5
			// and the text "125.4 :: 02:05".
			float min = Mathf.Floor(mTimeFinal / 60.0f);
			float sec = Mathf.Floor(mTimeFinal - min * 60);
			string text = mTimeFinal.ToString() + " :: " + min.ToString("00") + ":" + sec.ToString("00");

			// The time and brake parts are scaled by 1000 before the run's points are added and
			// the sum is truncated; for example, 1.5 and 0.2 with 40 points give 1740.
			int aScore = (int)((mTimeScore * 1000) + (mTimeBrake * 1000) + mScore);
			Debug.Log("Total Score: " + aScore.ToString());

			mHighScoreStat.ChangeIfHigh(aScore);

			if (mHighScoreStat.Get() == aScore)
			{
				if (HandleHighScore != null)
					HandleHighScore();

				// Renames this Game object to the player object's name, then gives that name to
				// the leaderboard as the user.
				name = mPlayer.name;
				NoLeaderboard.SetUser(name);
				// The cast binds before the multiply, so 125.4 seconds is submitted as 125000,
				// with the formatted time text alongside it.
				NoLeaderboardEntry aEntry = NoLeaderboardEntry.Create("Score", (int)mTimeFinal * 1000, text);
				NoLeaderboardManager.Submit(aEntry);
				NoLeaderboard.Reset();
			}
			mHighDisStat.ChangeIfHigh((int)mDistance);
			if (mHighDisStat.Get() == (int)mDistance)
			{
				if (HandleHighDistance != null)
					HandleHighDistance();
			}
		}


		ProtocolGameOverViewController.sPoints = mScore;
		ProtocolGameOverViewController.sTime = mTime;
		ProtocolGameOverViewController.sBrakeCount = mBrakeCount;
		NoLineDebugDrawer.Instance.mShouldDrawUntilGameOver = false;

		// The missions' game-over handlers run here, after the stats and the screen fields are
		// set.
		if (HandleGameOver != null)
			HandleGameOver();
	}
	//-------------------------------------------------------------------------------


	//-------------------------------Subscibed Delegates-----------------------------
	private void OnBrake ()
	{
		mBrakeCount += 1;
	}
	private void OnTrackReady () 
	{
		mIsTimeRunning = true;

		// The race starts as soon as the game is ready; there is no countdown.
		if (HandleGameReady != null)
			HandleGameReady();
		if (HandleRaceStart != null)
			HandleRaceStart();
	}
	private void OnScoreStatChanged(int inInt) 
	{
		sHighScore = mHighScoreStat.Get();
	}
	private void OnDistanceStatChanged(int inInt) 
	{
		sHighDistance = mHighDisStat.Get();
	}
	//-------------------------------------------------------------------------------
}
