using UnityEngine;

/// <summary>
/// Events raised by the section set pieces' triggers (SectionEventTrigger, and Godzilla's
/// NoCollisionEvents), with the object the handler acts on and the collider that entered.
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
	/// Raised with the ship section's activation: Ship joins it to its Section.HandleActivate.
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
