/// <summary>
/// Events raised by animations along the track: Traffic joins its cars' NoAnimEventListener
/// HandleAnimEventInt to TrafficAnimEnd.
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
