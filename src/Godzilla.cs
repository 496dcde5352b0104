/*
 * Forwards each NoCollisionEvent trigger entry as a GodzillaTrigger event, and the handler
 * switches the entering object's Car into the Godzilla section.
 */
using UnityEngine;

public class Godzilla : MonoBehaviour
{
	public float mSpeed = 0f;
	public BoxCollider[] mColliders = null;
	public NoCollisionEvent[] mNoCollisionEvents = null;
	public Transform[] mLocators = null;
	public Transform[] mRubble = null;
	public Transform mGodzilla = null;

	private int[] mRotations = null;

	private void Awake()
	{
		SectionEvents.GodzillaTrigger.Instance.AddEvent(OnTrigEnter);
		// Each trigger hands on the car that entered it.
		foreach(NoCollisionEvent aEvent in mNoCollisionEvents)
			aEvent.HandleTriggerEnter += delegate(GameObject inGameObject, Collider inCollider) { SectionEvents.GodzillaTrigger.Instance.Raise(inCollider.gameObject, inCollider); };
		mRotations	= new int[5] { -160, -99, 39, 59, 120 };
	}

	private void OnEnable()
	{
	}

	private void OnTrigEnter(GameObject inGameObject, Collider inCollider	)
	{
		Car car = inGameObject.GetComponent<Car>();
		car.SectionActivate (Car.SectionType.kGodzilla, true);
	}
}
