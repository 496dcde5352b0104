using UnityEngine;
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
        Trigger sTrigCheese = TriggerManager.Instance.GetIndex(0);
        sTrigCheese.HandleTrigEnter -= OnTrigEnter;

        // Disabling the collider stops a second pickup while the disable animation plays.
        mCollider.enabled = false;

        // Stops the opposite animation so enable and disable do not run at once.
        StopAllCoroutines();
        StartCoroutine(AnimateDisable_(null));
    }
    private void OnEnable() 
    {
        Trigger sTrigCheese = TriggerManager.Instance.GetIndex(0);
        sTrigCheese.HandleTrigEnter += OnTrigEnter;

        mCollider.enabled = true;

        StopAllCoroutines();
        StartCoroutine(AnimateEnable_(null));
    }
    private void OnTrigEnter(GameObject inGameObject, Collider inCollider)
    {
        if (inCollider == mCollider)
        {
            NoSoundEvent.Play("COLLIDE_CHEESE");
            // Deactivating runs OnDisable, which unsubscribes and plays the hide animation.
            gameObject.SetActive(false);
        }
    }
	//-------------------------------------------------------------------------------
}
