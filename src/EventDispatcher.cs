/*
 * Routes named events to callbacks: listeners register under an event name, and dispatchEvent
 * calls those registered for the event's name in registration order, passing the Event with its
 * optional data.
 */
using System.Collections.Generic;

public class Event
{
    public string name;
    public object data;

    public Event(string name, object data = null)
    {
        this.name = name;
        this.data = data;
    }
}

public class EventDispatcher : IEventDispatcher
{
    /// <summary>
    /// Keyed by event name; each list is created on first registration and stays in the map even
    /// when emptied.
    /// </summary>
    Dictionary<string, List<EventDispatcherDelegate>> m_listeners = new Dictionary<string, List<EventDispatcherDelegate>>();

    public EventDispatcher()
    {
    }

    public void addEventListener(string evtName, EventDispatcherDelegate callback)
    {
        List<EventDispatcherDelegate> list = null;

        // Removing before adding keeps one entry per callback and moves a re-registered callback
        // to the end of the call order.
        if (m_listeners.TryGetValue(evtName, out list))
        {
            list.Remove(callback);
            list.Add(callback);
        }
        else
        {

            list = new List<EventDispatcherDelegate>();
            list.Add(callback);
            m_listeners.Add(evtName, list);
        }


    }

    public void removeEventListener(string evtName, EventDispatcherDelegate callback)
    {
        List<EventDispatcherDelegate> list = null;

        if (m_listeners.TryGetValue(evtName, out list))
        {
            int i;
            for (i = 0; i < list.Count; ++i)
            {
                list.Remove(callback);
            }
        }
    }

    public void dispatchEvent(Event evt)
    {
        List<EventDispatcherDelegate> list = null;

        // Events whose name has no registered listeners are ignored silently.
        if (m_listeners.TryGetValue(evt.name, out list))
        {
            int i;
            // A copy is walked, so listeners added or removed during dispatch change only later
            // dispatches.
            list = new List<EventDispatcherDelegate>(list);
            for (i = 0; i < list.Count; ++i)
            {
                list[i](evt);
            }
        }
    }
}
