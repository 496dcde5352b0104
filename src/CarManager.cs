using UnityEngine;

/// <summary>
/// The cars in each lane: mCarLocGroups[lane][slot], left lane 0 and right lane 1, empty slots
/// null. Made on first use.
/// </summary>
public class CarManager
{
	private const int kLaneCount	= 2;
	private const int kLaneSlots	= 4;

	private static CarManager sInstance;

	public GameObject[][] mCarLocGroups;

	public static CarManager Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = new CarManager();
			return sInstance;
		}
	}

	private CarManager()
	{
		mCarLocGroups = new GameObject[kLaneCount][];
		for(int i=0; i<kLaneCount; i++)
			mCarLocGroups[i] = new GameObject[kLaneSlots];
	}
}
