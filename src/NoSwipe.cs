/*
 * Keeps one global NoSwipe on a child of a _Swipes object that survives scene loads. Create builds
 * the holder and the component, and Awake destroys the object of any later duplicate. Update calls
 * UpdateIsTouching and then UpdateNormalizedMouse each frame.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Input/NoSwipe")]
public class NoSwipe : MonoBehaviour
{
    private const float kSwipeThreshold = .025f;
    private const float kSwipeDiagonalThreshold = .25f;

    private static NoSwipe sGlobalInstance;

    private bool mIsSwipeThresholdBroken;
    private bool mIsTouching;

    /// <summary>
    /// Eight directions, diagonals included, plus kNone.
    /// </summary>
    public enum SwipeDir
    {
        kUp = 0,
        kDown,
        kLeft,
        kRight,
        kLeftUp,
        kLeftDown,
        kRightUp,
        kRightDown,
        kNone
    }

    private SwipeDir mSwipeDir;

    public static void Create()
    {
        GameObject go = GameObject.Find("_Swipes");
        if(!go)
        {
            go = new GameObject("_Swipes");
            // DontDestroyOnLoad on the holder keeps its children, this component included, across
            // scene loads.
            DontDestroyOnLoad(go);
        }

        GameObject swipeGO = new GameObject("_NoSwipe");
        swipeGO.AddComponent<NoSwipe>();

        // AddComponent has already run Awake, so by here sGlobalInstance is never null.
        if(sGlobalInstance == null)
            sGlobalInstance = swipeGO.GetComponent<NoSwipe>();

        swipeGO.transform.parent = go.transform;
    }

    void Awake()
    {
        if(sGlobalInstance == null)
            sGlobalInstance = this;
        else if(sGlobalInstance != this)
            Destroy(gameObject);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

	void Update()
	{
        UpdateIsTouching();

        UpdateNormalizedMouse();
	}

    private void UpdateNormalizedMouse()
    {
    }

    private void UpdateIsTouching()
    {
    }

    private void UpdateSwipeDir()
    {
    }
}
