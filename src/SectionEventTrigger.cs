using UnityEngine;

/// <summary>
/// A set piece's trigger collider: raises the section event mType names when a collider enters.
/// The boat's launch and death events hand on the boat the trigger belongs to (its own object or a
/// parent); the others hand on the entering car's object, and the barrel hit the barrel's collider.
/// Godzilla joins its own triggers.
/// </summary>
public class SectionEventTrigger : MonoBehaviour
{
	public enum Type
	{
		kBoatTrigger,
		kBoatEnd,
		kBoatLaunchLeft,
		kBoatLaunchRight,
		kBoatDeathLeft,
		kBoatDeathRight,
		kCowStampedeTrigger,
		kBarrelHit
	}

	public Type mType;

	private void OnTriggerEnter(Collider inCollider)
	{
		GameObject aCar = inCollider.gameObject;
		Transform aBoat = transform;
		if(mType >= Type.kBoatLaunchLeft && mType <= Type.kBoatDeathRight)
		{
			while(aBoat.GetComponent<Boat>() == null)
				aBoat = aBoat.parent;
		}

		switch(mType)
		{
			case Type.kBoatTrigger:			SectionEvents.BoatTrigger.Instance.Raise(aCar, inCollider); break;
			case Type.kBoatEnd:				SectionEvents.BoatEnd.Instance.Raise(aCar, inCollider); break;
			case Type.kBoatLaunchLeft:		SectionEvents.BoatLaunchLeft.Instance.Raise(aBoat.gameObject, inCollider); break;
			case Type.kBoatLaunchRight:		SectionEvents.BoatLaunchRight.Instance.Raise(aBoat.gameObject, inCollider); break;
			case Type.kBoatDeathLeft:		SectionEvents.BoatDeathLeft.Instance.Raise(aBoat.gameObject, inCollider); break;
			case Type.kBoatDeathRight:		SectionEvents.BoatDeathRight.Instance.Raise(aBoat.gameObject, inCollider); break;
			case Type.kCowStampedeTrigger:	SectionEvents.CowStampedeTrigger.Instance.Raise(aCar, inCollider); break;
			case Type.kBarrelHit:			SectionEvents.BarrelHit.Instance.Raise(aCar, GetComponent<Collider>()); break;
		}
	}
}
