using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from other threads (socket, SDK callbacks) on the main thread, in the order
/// they were queued, at the next Update. GameBase creates it in Awake.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom _current;

    private static List<Action> _actions = new List<Action>();

    private List<Action> _currentActions = new List<Action>();

    /// <summary>
    /// Must be called from the main thread.
    /// </summary>
    public static void Initialize()
    {
        if (_current == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            _current = go.AddComponent<Loom>();
        }
    }

    /// <summary>
    /// Safe from any thread.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        lock (_actions)
        {
            _actions.Add(action);
        }
    }

    void Update()
    {
        lock (_actions)
        {
            _currentActions.Clear();
            _currentActions.AddRange(_actions);
            _actions.Clear();
        }
        // One failing action must not drop the others queued with it.
        foreach (Action action in _currentActions)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
