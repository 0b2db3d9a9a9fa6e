/*
 * Holds the match-wide events in a static instance. Create must run first, and GameManager.Awake
 * does this; Instance asserts that it did. Each call to Create replaces the instance, and with it
 * every listener added so far.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

public class EventManager
{
    static EventManager _instance;

    public static void Create()
    {
        _instance = new EventManager();
    }

    public static bool HasInstance() => _instance != null;

    public static EventManager Instance()
    {
        Assert.IsNotNull(_instance);
        return _instance;
    }

    public UnityEvent StartMatch = new UnityEvent();
    public UnityEvent EndMatch = new UnityEvent();

    /// <summary>
    /// The first argument is the killer object and the second is the unit that died.
    /// </summary>
    public UnityEvent<GameObject, GameObject> OnDeath = new UnityEvent<GameObject, GameObject>();
}
