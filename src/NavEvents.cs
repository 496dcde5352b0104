/// <summary>
/// Events raised by animations along the track. Raise has the form of
/// NoAnimEventListener.HandleAnimEventInt, so a listener is joined with
/// `HandleAnimEventInt += NavEvents.X.Instance.Raise`.
/// </summary>
public static class NavEvents
{
	public delegate void OnInt(int inInt);

	public class TrafficAnimEnd : GameEvent<TrafficAnimEnd, OnInt>
	{
		public void Raise(int inInt)
		{
			if(HandleEvent != null)
				HandleEvent(inInt);
		}
	}
}
