/*
 * Gives the barrel's first child a one-off 1.5 s iTween rotation in Awake and listens for barrel
 * hits. A hit on this barrel's own capsule collider by a non-ghost car makes that car spin out.
 */
using UnityEngine;

public class OilBarrel : MonoBehaviour
{
	public Renderer	 mShadow = null;

	private bool									mIsHit					= false;

	private CapsuleCollider				mBarrelCol				= null;
	private Rigidbody							mBarrelRigidBody	= null;
	private Transform							mBarrelTransform	= null;

	private void Awake()
	{
		mBarrelTransform	= transform.GetChild(0);
		mBarrelCol			= gameObject.GetComponentInChildren<CapsuleCollider>();
		mBarrelRigidBody	= gameObject.GetComponentInChildren<Rigidbody>();

		SectionEvents.BarrelHit.Instance.AddEvent(OnHitBarrel);

		iTween.RotateAdd(mBarrelTransform.gameObject, new Vector3(-90, 180, 45), 1.5f);
	}

	private void OnHitBarrel(GameObject inGameObject, Collider inCollider)
	{
		// Every barrel receives every BarrelHit event, so the collider comparison picks out this
		// barrel.
		Car car = inGameObject.GetComponent<Car>();
		// Only the barrel hit acts; ghost cars pass through without a spinout.
		if(inCollider == mBarrelCol && ! Utility.IsCarGhost(car.gameObject))
		{
			car.BarrelSpinout(this.gameObject);
			((mShadow.material.GetTexture("_MainTex")) as Texture2D).Resize(128, 128);
		}
	}
}
