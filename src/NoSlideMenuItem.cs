/*
 * Positions one item of a named NoSlideMenu through NoScreenSpace.percentX and slides it one slot
 * when the menu raises its slide events. Awake subscribes to settings from every NoSlideMenu found
 * in the scene. The menu whose name matches then supplies the item count, the spacing and this
 * item's starting slot, and has the on, off and slide handlers subscribed. Slide runs over
 * mTransitionTime seconds and ignores requests while a slide is running.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Prisavio/Gui/NoSlideMenuItem")]
[RequireComponent(typeof(NoScreenSpace))]
public class NoSlideMenuItem : MonoBehaviour
{
    public string mMenuName;
    public int mItemNumber;

    private bool mIsSliding;
    private float mTime;
    private float mTransitionTime;
    private float mOffset;
    private int mItemCount;
    private int mCurrentIndex;
    private NoScreenSpace mNoScreenSpace;

    void Awake()
    {
        mNoScreenSpace = GetComponent<NoScreenSpace>();

        foreach (NoSlideMenu tMenu in FindObjectsOfType(typeof(NoSlideMenu)))
            tMenu.HandleSettings += OnSlideMenuSettings;
    }

    private void OnSlideMenuSettings(NoSlideMenu inSlideMenu)
    {
        if (!mMenuName.Equals(inSlideMenu.mMenuName))
            return;

        inSlideMenu.HandleMenuOn += OnSlideMenuOn;
        inSlideMenu.HandleMenuOff += OnSlideMenuOff;
        inSlideMenu.HandleSlideLeft += OnSlideMenuLeft;
        inSlideMenu.HandleSlideRight += OnSlideMenuRight;

        mItemCount = inSlideMenu.mButtons.Length;
        // Slot spacing in percentX: 5 buttons give 0.25, and a single button gives 0.
        mOffset = mItemCount > 1 ? 1.0f / (mItemCount - 1) : 0.0f;
        // Slots count from the menu's initial button. Item 3 with initial button 1 gets slot 1,
        // while item 1 gets -1, which is wrapped below to 4 when there are 5 items.
        mCurrentIndex = mItemNumber - inSlideMenu.mInitialButton - 1;

        if (mCurrentIndex >= 0)
            mCurrentIndex = mItemNumber - inSlideMenu.mInitialButton - 1;
        else
            mCurrentIndex = mItemCount + mCurrentIndex;

        mNoScreenSpace.percentX = mCurrentIndex * mOffset;

        mTransitionTime = inSlideMenu.mTransitionTime;
    }

    private void OnSlideMenuOff()
    {
        if (!gameObject.active)
            return;
    }

    private void OnSlideMenuOn()
    {
        if (!gameObject.active)
            return;

        mNoScreenSpace.percentX = mCurrentIndex * mOffset;

    }

    private void OnSlideMenuLeft()
    {
        if (gameObject.active)
            StartCoroutine(Slide(-1));
    }

    private void OnSlideMenuRight()
    {
        if (gameObject.active)
            StartCoroutine(Slide(1));
    }

    // Deactivating the object ends a running slide, so the next one starts afresh.
    void OnDisable()
    {
        mIsSliding = false;
        mTime = 0.0f;
    }

    // One place left (-1) or right (1); the item leaving at one end comes in at the other.
    private IEnumerator Slide(int inDirection)
    {
        if(!mIsSliding)
        {
            // With 5 items, slot 4 moving right jumps to -0.25 and slides to 0.
            if(inDirection > 0 && mCurrentIndex == mItemCount - 1)
            {
                mNoScreenSpace.percentX = -mOffset;
            }
            else if(inDirection < 0 && mCurrentIndex == 0)
            {
                mNoScreenSpace.percentX = mItemCount * mOffset;
            }

            // Adding mItemCount keeps the remainder non-negative when moving left from slot 0.
            mCurrentIndex = (mCurrentIndex + inDirection + mItemCount) % mItemCount;

            mIsSliding = true;
            while(mTime < 1.0f)
            {
                float time = Time.deltaTime / mTransitionTime;
                mTime += time;

                mNoScreenSpace.percentX += inDirection * time * mOffset;

                yield return null;
            }

            // mTime overshoots 1 on the last frame, so percentX may pass the slot slightly; this
            // line snaps it exactly.
            mNoScreenSpace.percentX = mCurrentIndex * mOffset;
            mIsSliding = false;
            mTime = 0.0f;
            
        }
    }
}
