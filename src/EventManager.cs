/*
 * Routes named events carrying one string parameter to their listeners, through a dictionary of
 * UnityEvents keyed by event name. Init must run first. Until then, StartListening, StopListening
 * and TriggerEvent return without doing anything.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIEvent : UnityEvent<string>
{
}

public class EventManager : MonoBehaviour
{
    /// <summary>
    /// Holds one UIEvent per event name, created on the first StartListening call for that name.
    /// </summary>
    private Dictionary<string, UIEvent> eventDictionnary;
    private GameManager gm
    {
        get
        {
            return GameManager.instance;
        }
    }

    public EventManager Init()
    {
        eventDictionnary = new Dictionary<string, UIEvent>();
        return this;
    }

    /// <summary>
    /// Called when a script wants to listen an event
    /// </summary>
    public void StartListening(string eventName, UnityAction<string> listener)
    {
        if (eventDictionnary == null)
        {
            return;
        }

        UIEvent thisEvent = null;
        if (eventDictionnary.TryGetValue(eventName, out thisEvent))
        {
            eventDictionnary[eventName].AddListener(listener);
        }
        else
        {
            thisEvent = new UIEvent();
            thisEvent.AddListener(listener);
            eventDictionnary.Add(eventName, thisEvent);
        }
    }


    /// <summary>
    /// Called when a script don't want to listen anymore an event
    /// </summary>
    public void StopListening(string eventName, UnityAction<string> listener)
    {
        if (eventDictionnary == null)
        {
            return;
        }

        UIEvent thisEvent = null;
        if (eventDictionnary.TryGetValue(eventName, out thisEvent))
        {
            // Names that never had a listener are ignored, and an emptied UIEvent stays in the
            // dictionary.
            thisEvent.RemoveListener(listener);
        }
    }


    /// <summary>
    /// Called to trigger an event and notify all listeners
    /// </summary>
    public void TriggerEvent(string eventName, string eventParameter)
    {
        if (eventDictionnary == null)
        {
            return;
        }

        UIEvent thisEvent = null;
        if (eventDictionnary.TryGetValue(eventName, out thisEvent))
        {
            // Listeners run synchronously inside this call; an event nobody has subscribed to is
            // dropped.
            thisEvent.Invoke(eventParameter);
        }
    }
}
