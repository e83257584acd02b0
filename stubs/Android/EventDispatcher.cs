// Stand-in for the Android Native plug-in's event base types (Singletone<T>, EventDispatcher, CEvent): listeners by event name; plug-in results are dispatched on the next frame, like the device's messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public CEvent(object data)
	{
		this.data = data;
	}

	public object data { get; private set; }
}

// The game's copies of the plug-in's delegate types (EventHandlerFunction, DataEventHandlerFunction) and IDispatcher
// are out of this library's reach; the listeners are taken as the matching Action types.
public class EventDispatcher : MonoBehaviour
{
	readonly Dictionary<string, List<Action>> plain = new Dictionary<string, List<Action>>();
	readonly Dictionary<string, List<Action<CEvent>>> withData = new Dictionary<string, List<Action<CEvent>>>();
	readonly List<KeyValuePair<string, object>> pending = new List<KeyValuePair<string, object>>();

	static List<T> Of<T>(Dictionary<string, List<T>> map, string name)
	{
		List<T> list;
		if (!map.TryGetValue(name, out list))
			map[name] = list = new List<T>();
		return list;
	}

	public void addEventListener(string eventName, Action handler) { Of(plain, eventName).Add(handler); }
	public void addEventListener(string eventName, Action<CEvent> handler) { Of(withData, eventName).Add(handler); }
	public void removeEventListener(string eventName, Action handler) { Of(plain, eventName).Remove(handler); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { Of(withData, eventName).Remove(handler); }

	public void clearEvents()
	{
		plain.Clear();
		withData.Clear();
	}

	// The device answers through a message that arrives on a later frame.
	protected void DispatchNextFrame(string eventName, object data)
	{
		pending.Add(new KeyValuePair<string, object>(eventName, data));
	}

	protected void Update()
	{
		KeyValuePair<string, object>[] now = pending.ToArray();
		pending.Clear();
		foreach (KeyValuePair<string, object> p in now)
		{
			foreach (Action h in Of(plain, p.Key).ToArray())
				h();
			CEvent e = new CEvent(p.Value);
			foreach (Action<CEvent> h in Of(withData, p.Key).ToArray())
				h(e);
		}
	}
}

public class Singletone<T> : EventDispatcher where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	// True when the plug-in object is gone (or was never made), so callers tearing down do not create it.
	public static bool IsDestroyed
	{
		get { return _instance == null; }
	}
}
