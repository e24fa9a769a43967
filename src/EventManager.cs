/*
 * Lazily created event bus that survives scene loads, keyed by event type string. Listeners
 * register per type, and dispatchEvent calls each one at once, in registration order, with the
 * type and a caller-supplied object. All callers share one listener map through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventManager : MonoBehaviour
{
	public delegate void EventDelegateCallback (string type, object param);

	private static EventManager __Instance;
	private Dictionary<string, List<EventDelegateCallback>> eventsMap = new Dictionary<string, List<EventDelegateCallback>> ();
	
	// Use this for initialization

	void Start ()
	{
	}
	
	// Update is called once per frame

	void Update ()
	{
	}
	
	public void addEventListener (string type, EventDelegateCallback listener)
	{
		List<EventDelegateCallback> l;
		if (eventsMap.TryGetValue (type, out l)) {
			// A listener already in the list is not added again, so it runs once per dispatch
			// however often it registers.
			if (!l.Contains (listener))
				l.Add (listener);
		} else {
			l = new List<EventDelegateCallback> ();
			l.Add (listener);
			eventsMap [type] = l;
		}
	}
	
	public void removeListener (string type, EventDelegateCallback listener)
	{
		List<EventDelegateCallback> l;
		if (eventsMap.TryGetValue (type, out l)) {
			// An emptied list stays in the map, so hasEventListener relies on its Count check to
			// report false.
			if (l.Contains (listener))
				l.Remove (listener);
		} else if (eventsMap.ContainsKey (type))
			eventsMap.Remove (type);
	}
	
	public bool hasEventListener (string type)
	{
		return eventsMap.ContainsKey (type) && eventsMap [type].Count > 0;
	}
	
	public void dispatchEvent (string type, object param)
	{
		directApplyEvents (type, param);
	}
	
	IEnumerator applyEvents (string type, object param)
	{
		yield return new WaitForSeconds (1f);
		directApplyEvents (type, param);
	}
	
	void directApplyEvents (string type, object param)
	{
		List<EventDelegateCallback> l;
		if (eventsMap.TryGetValue (type, out l)) {
			// Iterating over a copy lets listeners add or remove listeners during dispatch; such
			// changes apply from the next dispatch.
			List<EventDelegateCallback> newL = new List<EventDelegateCallback> (l);
			foreach (EventDelegateCallback item in newL)
				item (type, param);
		}
	}

	public static EventManager Instance {
		get {
			if (__Instance == null) {
				GameObject obj = new GameObject ("EventManager_gameobject");
				__Instance = obj.AddComponent<EventManager> ();
				GameObject.DontDestroyOnLoad (obj);
			}
			
			return __Instance;
		}
	}
	
	
		
}
