/*
 * Describes one track section and manages its pickups. Awake gathers the child lines, the last of
 * which becomes mCameraLine, and the child colliders, then finds the template child and marker
 * children for each pickup kind. On first use, the drift, gas, coin and boost Set methods spawn a
 * copy of each template at its markers and afterwards reactivate those copies. In normal mode they
 * also request a pooled object at the template's pose. Each Update returns tracked objects beyond
 * the main camera's far clip plane to their pools, and Player drives the section through
 * SetIsActive, SetColState, SetGas and SetDrift.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Section : MonoBehaviour 
{
    public enum Type
    {
        kNormal,
        kStart,
        kFinish,
        kTurnLeft,
        kTurnRight,
        kCheckpoint
    }

    public const int kLayer = 9;
    /// <summary>
    /// Layer 9 as a bit mask: 1 &lt;&lt; 9 = 512.
    /// </summary>
    public const int kCollisionMask = 1 << kLayer;

    public delegate void OnBool(bool inIsActive);
    public delegate void OnAction();

    public bool mIsEditor;
    public bool mIsCameraLineUnique;
    public GameCamera.Dir mCameraDir;
    public int mInstanceCount;
    /// <summary>
    /// Compared with the player's gear when a free turn decides whether to spawn gas.
    /// </summary>
    public int mGearRating;
    public Type mType;
    public NoLine mCameraLine;
    /// <summary>
    /// Sent with each section exit, where missions match or test it.
    /// </summary>
    public string mCustomBehavior;
    [HideInInspector]
    public Collider[] mColiders;
    [HideInInspector]
    public NoLine[] mLines;
    [HideInInspector]
    public Transform mConnector;
    [HideInInspector]
    public Transform mTransform;
    [HideInInspector]
    public WorldObjectInfo[] mWorldObjectInfos;

    private bool mIsActive;
    private GameObject mCoin;
    private GameObject mGas;
    private GameObject mBoost;
    private GameObject mDrift;
    /// <summary>
    /// Null until the first spawning Set call; it then holds the marker copies and every pooled
    /// object placed by this section, which Update returns to the pools when they are far away.
    /// </summary>
    private List<GameObject> mDynamicGameObjects;
    private List<Transform> mGasTransforms;
    private List<Transform> mBoostTransforms;
    private List<Transform> mCoinTransforms;
    private List<Transform> mDriftTransforms;

    public event OnBool HandleActivate;
    public event OnBool HandleColActivate;
    public event OnAction HandleBoostActivate;

    //--------------------------------Delegate functions-------------------------------
    private void Awake()
    {
        mTransform = transform;
        mIsActive = true;

        // Lines and colliders are the section's children; the four pickup objects are the children
        // named Coin, Gas, Boost and Drift, and their markers the children named after them with
        // "Marker" added.
        foreach (Transform aTransform in mTransform)
        {
            // Lines and colliders are added in child order, so the last child with a NoLine
            // becomes the camera line.
            if (aTransform.GetComponent<NoLine>() != null)
                AddLine(aTransform.GetComponent<NoLine>());
            if (aTransform.GetComponent<Collider>() != null)
                AddCollider(aTransform.GetComponent<Collider>());
        }

        // Each call creates the marker list and fills it in FindPickup; a missing template child
        // leaves the field null.
        mCoin = FindPickup("Coin", mCoinTransforms = new List<Transform>());
        mGas = FindPickup("Gas", mGasTransforms = new List<Transform>());
        mBoost = FindPickup("Boost", mBoostTransforms = new List<Transform>());
        mDrift = FindPickup("Drift", mDriftTransforms = new List<Transform>());
    }
    private GameObject FindPickup(string inName, List<Transform> inMarkers)
    {
        foreach (Transform aTransform in mTransform)
        {
            // Markers are matched by exact name, such as "GasMarker", and every direct child with
            // that name is collected in child order.
            if (aTransform.name == inName + "Marker")
                inMarkers.Add(aTransform);
        }

        Transform aPickup = mTransform.FindChild(inName);
        return aPickup != null ? aPickup.gameObject : null;
    }
    private void OnGameReady()
    {
        // Runs a drift deferred by SetDrift(false) once the game-ready event fires.
        SetDrift(true);
    }
    private void OnBoostActivate()
    {
        SetDrift(true);
    }
    private void ActivateDynamicMinObjects()
    {
        // Re-shows every tracked object; the first call does nothing because the list is still
        // null.
        if (mDynamicGameObjects != null)
        {
            foreach (GameObject aGameObject in mDynamicGameObjects)
            {
                aGameObject.SetActive(true);
            }
        }
    }
    private void ActivateDynamicMaxObjects()
    {
        GameObject aGameObject;
        // Only the first call spawns a copy at each marker; later calls leave them to
        // ActivateDynamicMinObjects.
        if (mDynamicGameObjects != null)
            return;
        mDynamicGameObjects = new List<GameObject>();

        foreach (Transform aTransform in mGasTransforms)
        {
            // Copies are parented to the section so that they move with it.
            aGameObject = (GameObject)Instantiate(mGas, aTransform.position, Quaternion.identity);
            aGameObject.transform.parent = mTransform;
            mDynamicGameObjects.Add(aGameObject);
        }
        foreach (Transform aTransform in mBoostTransforms)
        {
            aGameObject = (GameObject)Instantiate(mBoost, aTransform.position, Quaternion.identity);
            aGameObject.transform.parent = mTransform;
            mDynamicGameObjects.Add(aGameObject);
        }
        foreach (Transform aTransform in mCoinTransforms)
        {
            aGameObject = (GameObject)Instantiate(mCoin, aTransform.position, Quaternion.identity);
            aGameObject.transform.parent = mTransform;
            mDynamicGameObjects.Add(aGameObject);
        }
        foreach (Transform aTransform in mDriftTransforms)
        {
            aGameObject = (GameObject)Instantiate(mDrift, aTransform.position, Quaternion.identity);
            aGameObject.transform.parent = mTransform;
            mDynamicGameObjects.Add(aGameObject);
        }
    }
    //-------------------------------------------------------------------------------

    //--------------------------------Main functions-------------------------------
    public void AddLine(NoLine inLine) 
    {
        // Grows the array by one with a full copy on each call; the first call makes a one-element
        // array.
        if (mLines == null)
        {
            mLines = new NoLine[1];
        }
        else
        {
            NoLine[] aDest = new NoLine[mLines.Length + 1];
            for (int i = 0; i < mLines.Length; ++i)
            {
                aDest[i] = mLines[i];
            }
            mLines = aDest;
        }

        mLines[mLines.Length - 1] = inLine;

        // Each added line replaces mCameraLine, so the last one added wins over any value set
        // beforehand.
        mCameraLine = inLine;
    }
    public void AddCollider(Collider inCol) 
    {
        if (mColiders == null)
        {
            mColiders = new Collider[1];
        }
        else
        {
            Collider[] aDest = new Collider[mColiders.Length + 1];
            for (int i = 0; i < mColiders.Length; ++i)
            {
                aDest[i] = mColiders[i];
            }
            mColiders = aDest;
        }

        mColiders[mColiders.Length - 1] = inCol;
    }
    public void AddWorldObjectInfo(WorldObjectInfo inInfo)
    {
        if (mWorldObjectInfos == null)
        {
            mWorldObjectInfos = new WorldObjectInfo[1];
        }
        else
        {
            WorldObjectInfo[] aDest = new WorldObjectInfo[mWorldObjectInfos.Length + 1];
            for (int i = 0; i < mWorldObjectInfos.Length; ++i)
            {
                aDest[i] = mWorldObjectInfos[i];
            }
            mWorldObjectInfos = aDest;
        }

        mWorldObjectInfos[mWorldObjectInfos.Length - 1] = inInfo;
    }
    public int FindNearestLine(Vector3 inPosition) 
    {
        // Stays -1 when there are no lines; the strict comparison keeps the earlier line on a tie
        // of squared distances, so 4 and 4 keep index 0.
        int aNearest = -1;
        float aNearestDistance = float.MaxValue;
        Vector3 aPos, aDir;

        for (int i = 0; i < mLines.Length; ++i)
        {
            mLines[i].GetNearestPosition(inPosition, out aPos, out aDir);
            if ((aPos - inPosition).sqrMagnitude < aNearestDistance)
            {
                aNearestDistance = (aPos - inPosition).sqrMagnitude;
                aNearest = i;
            }
        }

        return aNearest;
    }
    public void SetColState(bool inIsEnabled) 
    {   
        if (mColiders != null)
        {
            foreach (Collider aCol in mColiders)
            {
                aCol.enabled = inIsEnabled;
            }   
        }
    }
    public void SetDrift(bool inIsOn) 
    {   
        // Min runs before Max: on the first call Min finds no list and Max spawns the copies, and
        // on later calls Max returns at once and Min reactivates them.
        ActivateDynamicMinObjects();
        ActivateDynamicMaxObjects();

        if (Game.sInstance.mMode == Game.Mode.kNormal)
        {
            if (inIsOn)
            {
                // The pooled object is placed at the Drift template's pose, parented to the
                // section and tracked for distance culling.
                PoolManager.Instance.GetClass<WorldObject>().Request()
                    .SetOnCreate(
                        delegate(GameObject inGameObject)
                        {
                            inGameObject.transform.position = mDrift.transform.position;
                            inGameObject.transform.rotation = mDrift.transform.rotation;
                            inGameObject.transform.parent = mTransform;
                            mDynamicGameObjects.Add(inGameObject);
                        }
                    ).Create();
            }
            else
            {
                // Turning it off defers the drift instead, so SetDrift(true) spawns it on the next
                // game-ready or boost-activate event.
                Game.sInstance.HandleGameReady += OnGameReady;
                HandleBoostActivate += OnBoostActivate;
            }
        }
    }
    public void SetGas(bool inIsOn) 
    {   
        ActivateDynamicMinObjects();
        ActivateDynamicMaxObjects();

        if (Game.sInstance.mMode == Game.Mode.kNormal)
        {
            if (inIsOn)
                PoolManager.Instance.GetClass<Gas>().Request()
                    .SetOnCreate(
                        delegate(GameObject inGameObject)
                        {
                            inGameObject.transform.position = mGas.transform.position;
                            inGameObject.transform.rotation = mGas.transform.rotation;
                            inGameObject.transform.parent = mTransform;
                            mDynamicGameObjects.Add(inGameObject);
                        }
                    ).Create();
        }
    }
    public void SetBoost(bool inIsOn) 
    {   
        if (Game.sInstance.mMode == Game.Mode.kNormal)
        {
            // Clears all boost-activate listeners and the game-ready hook, cancelling any drift
            // deferred by SetDrift(false), whether or not the boost is on.
            HandleBoostActivate = null; 
            Game.sInstance.HandleGameReady -= OnGameReady;

            // Unlike the other Set methods, this one spawns or reactivates the markers only when
            // turning the boost on.
            if (inIsOn)
            {
                ActivateDynamicMinObjects();
                ActivateDynamicMaxObjects();

                PoolManager.Instance.GetClass<WorldObject>().Request()
                    .SetOnCreate(
                        delegate(GameObject inGameObject)
                        {
                            inGameObject.transform.position = mBoost.transform.position;
                            inGameObject.transform.rotation = mBoost.transform.rotation;
                            inGameObject.transform.parent = mTransform;
                            mDynamicGameObjects.Add(inGameObject);
                        }
                    ).Create();
            }
        }
    }
    public void SetCoin(bool inIsOn) 
    {   
        ActivateDynamicMinObjects();
        ActivateDynamicMaxObjects();

        if (Game.sInstance.mMode == Game.Mode.kNormal)
        {
            if (inIsOn)
                PoolManager.Instance.GetClass<Coin>().Request()
                    .SetOnCreate(
                        delegate(GameObject inGameObject)
                        {
                            inGameObject.transform.position = mCoin.transform.position;
                            inGameObject.transform.rotation = mCoin.transform.rotation;
                            inGameObject.transform.parent = mTransform;
                            mDynamicGameObjects.Add(inGameObject);
                        }
                    ).Create();
        }
    }
    public void SetIsActive(bool inIsActive) 
    {   
        // Fires only on a real change; the flag starts true in Awake, so the first
        // SetIsActive(true) is silent.
        if (mIsActive != inIsActive)
        {
            mIsActive = inIsActive;

            if (HandleActivate != null)
                HandleActivate(inIsActive);
        }
    }
    private void Update() 
    {
        if (mDynamicGameObjects != null)
        {
            for (int i = 0; i < mDynamicGameObjects.Count; ++i)
            {
                // Objects farther than the far clip plane from the main camera go back to the pool
                // matching their component, checked as Coin, then Gas, then WorldObject.
                if (Vector3.Distance(mDynamicGameObjects[i].transform.position, Camera.main.transform.position) > Camera.main.farClipPlane)
                {
                    if (mDynamicGameObjects[i].GetComponent<Coin>() != null)
                        PoolManager.Instance.GetClass<Coin>().Request().Destroy(mDynamicGameObjects[i]);
                    else if (mDynamicGameObjects[i].GetComponent<Gas>() != null)
                        PoolManager.Instance.GetClass<Gas>().Request().Destroy(mDynamicGameObjects[i]);
                    else if (mDynamicGameObjects[i].GetComponent<WorldObject>() != null)
                        PoolManager.Instance.GetClass<WorldObject>().Request().Destroy(mDynamicGameObjects[i]);
                    else
                    {
                        // An object with none of the three components is only logged, then dropped
                        // from tracking.
                        Debug.Log("Attempting to destroy a dynamic gameObject with no matching pool!", gameObject);
                    }

                    // Removing the element and stepping i back stops the element that slid into
                    // slot i from being skipped.
                    mDynamicGameObjects.RemoveAt(i);
                    --i;
                }
            }
        }
    }
    //-------------------------------------------------------------------------------
}
