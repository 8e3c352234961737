/*
 * Acts as the global event hub: the first instance becomes Instance, and listeners register
 * callbacks per EventID that PostEvent calls in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour 
{
	public static EventManager Instance;

	public delegate void EventCallback(EventID eventID);
	
	public enum EventID
	{
		MOUSE_DOWN,
		MOUSE_UP,
		MOUSE_DRAG,
		LOD_SETTING_CHANGED
	}

	private Dictionary<EventID, List<EventCallback>> _listeners = new Dictionary<EventID, List<EventCallback>>();
		
	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}	
		else
		{
			// Removes only this duplicate component; its GameObject stays.
			Destroy(this);
		}
	}

	public void RegisterCallback(EventID eventID, EventCallback callback)
	{
		if(!_listeners.ContainsKey(eventID))
		{
			_listeners.Add(eventID, new List<EventCallback>());
		}

		// Duplicates are kept, so a callback registered twice runs twice, and each unregister
		// removes one copy.
		_listeners[eventID].Add(callback);
	}

	public void UnregisterCallback(EventID eventID, EventCallback callback)
	{
		if(_listeners.ContainsKey(eventID))
		{
			_listeners[eventID].Remove(callback);
		}
	}

	public void PostEvent(EventID eventID)
	{
		if(_listeners.ContainsKey(eventID))
		{
			// Callbacks must not register or unregister for this event while it is being posted,
			// since changing a List during foreach throws.
			foreach(EventCallback ec in _listeners[eventID])
			{
				ec.Invoke(eventID);
			}
		}
	}
}
