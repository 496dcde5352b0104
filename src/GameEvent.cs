using System;

/// <summary>
/// Shared base of the section and nav events: one instance per event type, made on first use,
/// holding the handlers added with AddEvent. The event type itself raises them.
/// </summary>
public class GameEvent<TSelf, THandler> where TSelf : GameEvent<TSelf, THandler>, new() where THandler : Delegate
{
	private static TSelf sInstance;

	protected THandler HandleEvent;

	public static TSelf Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = new TSelf();
			return sInstance;
		}
	}

	public void AddEvent(THandler inHandler)
	{
		HandleEvent = (THandler)Delegate.Combine(HandleEvent, inHandler);
	}
}
