using UnityEngine;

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
        mOffset = 1.0f / (mItemCount - 1);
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
            Slide();
    }

    private void OnSlideMenuRight()
    {
        if (gameObject.active)
            Slide();
    }

    private void Slide()
    {
        if(!mIsSliding)
        {
            if(mCurrentIndex == mItemCount - 1)
            {
                mNoScreenSpace.percentX = -mOffset;
            }

            mIsSliding = true;
            while(mTime < 1.0f)
            {
                float time = Time.deltaTime / mTransitionTime;
                mTime += time;

                mNoScreenSpace.percentX -= time;
            }

            mIsSliding = false;
            mTime = 0.0f;
            
        }
    }
}
