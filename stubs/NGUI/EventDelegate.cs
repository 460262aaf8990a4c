// Replacement of the NGUI members the game's scripts use (not NGUI): a callback kept in a list,
// as the tweens' onFinished.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	/// <summary>Makes the callback the list's only entry.</summary>
	public static void Set(List<EventDelegate> list, Callback call)
	{
		Set(list, new EventDelegate(call));
	}

	/// <summary>Makes the delegate the list's only entry; null leaves the list empty.</summary>
	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	/// <summary>Calls every delegate of the list as it was when called; the callbacks may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null && del.mCallback != null) del.mCallback();
		}
	}
}
