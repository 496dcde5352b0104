/*
 * Relays the collision and trigger messages Unity sends to this object as six C# events that other
 * scripts can subscribe to. Each message handler checks its event and, when it has subscribers,
 * raises it with this component's gameObject and the Collision or Collider that Unity passed in;
 * with no subscribers the message is ignored.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Physics/NoCollisionEvent")]
public class NoCollisionEvent : MonoBehaviour
{
    /// <summary>
    /// The first argument is the object carrying this relay, so one handler can tell several relays
    /// apart.
    /// </summary>
    public delegate void OnColliderEvent(GameObject inGameObject, Collision inCollision);
    public delegate void OnTriggerEvent(GameObject inGameObject, Collider inCollider);

#region Events

    public event OnColliderEvent HandleCollisionEnter;
    public event OnColliderEvent HandleCollisionExit;
    public event OnColliderEvent HandleCollisionStay;
    public event OnTriggerEvent HandleTriggerEnter;
    public event OnTriggerEvent HandleTriggerExit;
    public event OnTriggerEvent HandleTriggerStay;

#endregion

#region Built-In

    void OnCollisionEnter(Collision inCollision)
    {
        if(HandleCollisionEnter != null)
            HandleCollisionEnter(gameObject, inCollision);
    }

    void OnCollisionExit(Collision inCollision)
    {
        if(HandleCollisionExit != null)
            HandleCollisionExit(gameObject, inCollision);
    }

    void OnCollisionStay(Collision inCollision)
    {
        if(HandleCollisionStay != null)
            HandleCollisionStay(gameObject, inCollision);
    }

    void OnTriggerEnter(Collider inCollider)
    {
        if(HandleTriggerEnter != null)
            HandleTriggerEnter(gameObject, inCollider);
    }

    void OnTriggerExit(Collider inCollider)
    {
        if(HandleTriggerExit != null)
            HandleTriggerExit(gameObject, inCollider);
    }

    void OnTriggerStay(Collider inCollider)
    {
        if(HandleTriggerStay != null)
            HandleTriggerStay(gameObject, inCollider);
    }

#endregion
}
