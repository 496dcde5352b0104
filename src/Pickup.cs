using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Pickup : MonoBehaviour 
{
	public float mRotationVel;

	public Collider mCollider;
	public Transform mRotationTransform;

    private List<GameObject> mChildren;

	//--------------------------------Delegate functions-------------------------------
    private void Awake()
    {
        mChildren = new List<GameObject>();

        // Passing false collects only the root and none of its children.
        AddChild(transform, false);
    }
    private void AddChild(Transform inTransform, bool inIsParent)
    {
        mChildren.Add(inTransform.gameObject);
        if (inIsParent)
        {
            foreach (Transform aTransform in inTransform)
            {
                if (aTransform.GetComponent<Pickup>() == null)
                    AddChild(aTransform, false);
            }
        }
    }
    private void OnDisable()
    {
        // All pickups listen on trigger 0 and compare colliders, so the handler must be removed
        // when disabled.
        TriggerManager.Instance.GetIndex(0).HandleTriggerEnter -= OnTrigEnter;

        // Disabling the collider stops a second pickup while the disable animation plays.
        mCollider.enabled = false;

        // Stops the opposite animation so enable and disable do not run at once.
        StopAllCoroutines();
        // Hidden when the shrink ends, and enabled again so that activating the object runs OnEnable.
        StartCoroutine(AnimateDisable_(delegate { gameObject.SetActive(false); enabled = true; }));
    }
    private void OnEnable() 
    {
        TriggerManager.Instance.GetIndex(0).HandleTriggerEnter += OnTrigEnter;

        mCollider.enabled = true;

        StopAllCoroutines();
        StartCoroutine(AnimateEnable_(null));
    }
    private void OnTrigEnter(GameObject inGameObject, Collider inCollider)
    {
        if (inCollider == mCollider)
        {
            NoSoundEvent.Play("COLLIDE_CHEESE");
            // Disabling the component runs OnDisable, which unsubscribes and plays the hide animation.
            enabled = false;
        }
    }
	//-------------------------------------------------------------------------------

	//--------------------------------Coroutines-------------------------------
    private const float kAnimateTime = 0.25f;

    /// <summary>
    /// Grows the pickup from nothing to full size, then calls inOnDone if given.
    /// </summary>
    private IEnumerator AnimateEnable_(System.Action inOnDone)
    {
        for (float aTime = 0f; aTime < kAnimateTime; aTime += Time.deltaTime)
        {
            transform.localScale = Vector3.one * (aTime / kAnimateTime);
            yield return null;
        }
        transform.localScale = Vector3.one;

        if (inOnDone != null)
            inOnDone();
    }
    /// <summary>
    /// Shrinks the pickup to nothing, then calls inOnDone if given.
    /// </summary>
    private IEnumerator AnimateDisable_(System.Action inOnDone)
    {
        Vector3 aScale = transform.localScale;
        for (float aTime = 0f; aTime < kAnimateTime; aTime += Time.deltaTime)
        {
            transform.localScale = aScale * (1f - aTime / kAnimateTime);
            yield return null;
        }
        transform.localScale = Vector3.zero;

        if (inOnDone != null)
            inOnDone();
    }
	//-------------------------------------------------------------------------------
}
