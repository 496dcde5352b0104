using UnityEngine;

public class NoBuoyantVolume : MonoBehaviour
{
    const float kWATER_DENSITY = 1030;
    
    public bool mIsDebug;
    public bool mIsHorizontalForceActive;
    public float mRadius;
    public Rigidbody mRigidbody;
    
    private bool mIsUnderwater;
    private bool mIsActive;
    
    private float mDepthLeft;
    private float mDepthRight;
    private float mDiameter;
    private float mVolumeSubmerged;
    private float mVolumeCompletelySubmerged;

    void Awake()
    {
        mIsActive = true;
    }

    void FixedUpdate()
    {
        if(!mIsActive)
            return;

        UpdateForces();
        UpdateOceanHitData();
    }

    void OnDrawGizmos()
    {
        #if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            if (mIsDebug)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(transform.position, mRadius);
            }
        }

        #endif
    }

    public void SetIsActive(bool inIsActive)
    {
        mIsActive = inIsActive;
    }

    private void UpdateForces()
    {
        float gravityForce = -Physics.gravity.y * mVolumeSubmerged * kWATER_DENSITY;
        float dragForce = -mRigidbody.velocity.y * 5;
        float walkingForce = Input.GetKey(KeyCode.DownArrow) ? 1 : Input.GetKey(KeyCode.UpArrow) ? -1 : 0;

        Vector3 force = new Vector3(
                        mIsHorizontalForceActive ? walkingForce : 0.0f,
                        gravityForce + dragForce, 
                        0);

        mRigidbody.AddForce(force);
    }

    private void UpdateOceanHitData()
    {
        mIsUnderwater = true;
        mDepthLeft = 1 - (transform.position.y - mRadius);
        mDepthRight = 1 - (transform.position.y + mRadius);
        mDiameter = mRadius * 2;

        mVolumeSubmerged = 0.0f;
        mVolumeCompletelySubmerged = 0.0f;

        if(mDepthLeft > 0 || 
           mDepthRight > 0)
        {
            mVolumeCompletelySubmerged = Mathf.Lerp(mDiameter, 0, Mathf.Clamp01(mDepthRight));
            mVolumeSubmerged = 1 - Mathf.Lerp(mVolumeCompletelySubmerged, 0, Mathf.Clamp01(mDepthRight - mDiameter));
            mVolumeSubmerged = mDiameter - mVolumeSubmerged;
        }
    }
}
