using UnityEngine;

/// <summary>
/// Events raised by the section set pieces' triggers. Raise has the form of
/// NoCollisionEvent.HandleTriggerEnter, so a trigger's NoCollisionEvent is joined with
/// `HandleTriggerEnter += SectionEvents.X.Instance.Raise` and hands on its own GameObject and the
/// collider that entered.
/// </summary>
public static class SectionEvents
{
	public delegate void OnTrigger(GameObject inGameObject, Collider inCollider);
	public delegate void OnBool(bool inIsActive);

	public class TriggerEvent<TSelf> : GameEvent<TSelf, OnTrigger> where TSelf : TriggerEvent<TSelf>, new()
	{
		public void Raise(GameObject inGameObject, Collider inCollider)
		{
			if(HandleEvent != null)
				HandleEvent(inGameObject, inCollider);
		}
	}

	public class BoatLaunchLeft		: TriggerEvent<BoatLaunchLeft> {}
	public class BoatLaunchRight		: TriggerEvent<BoatLaunchRight> {}
	public class BoatDeathLeft		: TriggerEvent<BoatDeathLeft> {}
	public class BoatDeathRight		: TriggerEvent<BoatDeathRight> {}
	public class BoatEnd				: TriggerEvent<BoatEnd> {}
	public class BoatTrigger			: TriggerEvent<BoatTrigger> {}
	public class CowStampedeTrigger	: TriggerEvent<CowStampedeTrigger> {}
	public class GodzillaTrigger		: TriggerEvent<GodzillaTrigger> {}
	public class BarrelHit			: TriggerEvent<BarrelHit> {}

	/// <summary>
	/// Raised with the ship section's activation: joined to its Section.HandleActivate.
	/// </summary>
	public class OnShipActivate : GameEvent<OnShipActivate, OnBool>
	{
		public void Raise(bool inIsActive)
		{
			if(HandleEvent != null)
				HandleEvent(inIsActive);
		}
	}
}
