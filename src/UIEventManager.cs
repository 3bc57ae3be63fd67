/*
 * Keeps a registry of UnityEvents keyed by name so UI code can switch modes by string.
 * StartListening creates an event on first use and adds listeners, StopListening removes them, and
 * TriggerEvent invokes every listener registered for a name. The static methods reach the registry
 * through Instance, which finds the scene's UIEventManager lazily and creates its dictionary on
 * first access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIEventManager : MonoBehaviour
{
    private static UIEventManager eventManager;

    /// <summary>
    /// Event manager instance
    /// </summary>
	public static UIEventManager Instance
    {
        get
        {
            // The scene is searched only while no manager is cached. If none is found, an error is
            // logged and null is returned; otherwise Init runs once before caching.
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(UIEventManager)) as UIEventManager;

                if (!eventManager)
                {
                    Debug.LogError("There needs to be one active EventManager script on a Gameobject in your scene.");
                }
                else
                {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    /// <summary>
    /// Events dictionary
    /// </summary>
    private Dictionary<string, UnityEvent> eventDictionary;

    /// <summary>
    /// Creates the dictionary only when it is null, so repeated calls keep existing subscriptions.
    /// </summary>
    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    /// <summary>
    /// Start listening to an event
    /// </summary>
    /// <param name="eventName_"></param>
    /// <param name="listener_"></param>
    public static void StartListening(string eventName_, UnityAction listener_)
    {
        UnityEvent thisEvent = null;
        // The first listener for a name creates and stores its UnityEvent; later listeners are
        // added to that same event.
        if (Instance.eventDictionary.TryGetValue(eventName_, out thisEvent))
        {
            thisEvent.AddListener(listener_);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener_);
            Instance.eventDictionary.Add(eventName_, thisEvent);
        }
    }

    /// <summary>
    /// Stop listening to an event
    /// </summary>
    /// <param name="eventName_"></param>
    /// <param name="listener_"></param>
    public static void StopListening(string eventName_, UnityAction listener_)
    {
        // Checks the cached field rather than Instance, so when no manager has been found yet, no
        // scene search or error log is triggered.
        if (eventManager == null)
        {
            return;
        }

        UnityEvent thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName_, out thisEvent))
        {
            thisEvent.RemoveListener(listener_);
        }

    }

    /// <summary>
    /// Triggers an event
    /// </summary>
    /// <param name="eventName_"></param>
    public static void TriggerEvent(string eventName_)
    {
        UnityEvent thisEvent = null;
        // Invokes every listener for the name and logs it; a name nobody has subscribed to only
        // logs a warning.
        if (Instance.eventDictionary.TryGetValue(eventName_, out thisEvent))
        {
            Debug.LogFormat("Event {0} triggered !", eventName_);
            thisEvent.Invoke();
        }
        else
        {
            Debug.LogWarningFormat("No one has subscribed to {0}...", eventName_);
        }
    }
}
