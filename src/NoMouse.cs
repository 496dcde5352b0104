/*
 * Polls mouse and touch input once per frame on a single global component and reports it through
 * static events. Create puts the component on a child of a _No object that is kept across scene
 * loads, and Awake destroys the object of any later duplicate. Touches are tracked by finger id,
 * so each reported down is paired with at most one reported up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Prisavio/Input/NoMouse")]
public class NoMouse : MonoBehaviour
{
    public delegate void OnMouseAction();
    public delegate void OnMousePosition(Vector3 inMousePosition);
    public delegate void OnVector3(Vector3 inPosition);

    private static NoMouse sGlobalInstance;
    private List<int> mLastTouchIds;
    
    public static event OnMousePosition HandleMousePosition;
    public static event OnMouseAction HandleMouse0Up;
    public static event OnMouseAction HandleMouse0Down;
    public static event OnVector3 HandleTouchUp;
    public static event OnVector3 HandleTouchDown;

    public static void Create()
    {
        GameObject go = GameObject.Find("_No");
        if(!go)
        {
            go = new GameObject("_No");
            DontDestroyOnLoad(go);
        }

        GameObject mouseGO = new GameObject("_NoMouse");
        mouseGO.AddComponent<NoMouse>();

        // AddComponent has already run Awake, which fills sGlobalInstance when it was empty, so by
        // here sGlobalInstance is never null.
        if(sGlobalInstance == null)
            sGlobalInstance = mouseGO.GetComponent<NoMouse>();

        mouseGO.transform.parent = go.transform;
    }

    void Awake()
    {
        if(sGlobalInstance == null)
            sGlobalInstance = this;
        else if(sGlobalInstance != this)
            Destroy(gameObject);

        mLastTouchIds = new List<int>();
    }

    void OnDestroy()
    {
        // Only the global instance owns the subscriptions; a destroyed duplicate leaves them.
        if(sGlobalInstance != this)
            return;

        // The events are static and outlive the component, so clearing them drops every
        // subscriber; they must subscribe again to a new instance.
        HandleMousePosition = null;
        HandleMouse0Up = null;
        HandleMouse0Down = null;
        HandleTouchUp = null;
        HandleTouchDown = null;
    }

    void Update()
    {
        if(HandleMousePosition != null)
            HandleMousePosition(Input.mousePosition);

        if(HandleMouse0Up != null && Input.GetMouseButtonUp(0))
            HandleMouse0Up();

        if(HandleMouse0Down != null && Input.GetMouseButtonDown(0))
            HandleMouse0Down();

        if(HandleTouchUp != null || HandleTouchDown != null)
        {
            for(int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                if(HandleTouchDown != null && Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // A finger id is recorded on its first Began, so a second Began for the same
                    // finger fires nothing until that finger ends.
                    if(!mLastTouchIds.Contains(touch.fingerId))
                    {
                        mLastTouchIds.Add(touch.fingerId);
                        HandleTouchDown(touch.position);
                    }
                }

                // Ends are checked even without a down subscriber, but only ids recorded by a down
                // raise HandleTouchUp.
                if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if(mLastTouchIds.Contains(touch.fingerId))
                    {
                        mLastTouchIds.Remove(touch.fingerId);
                        if(HandleTouchUp != null)
                            HandleTouchUp(touch.position);
                    }
                }
            }
        }
    }
}
