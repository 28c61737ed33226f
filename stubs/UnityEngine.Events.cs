// Stand-in for the Unity engine (UnityEngine.Events), written from the project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

public class UnityEvent
{
    private List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction call) => listeners.Add(call);

    public void Invoke()
    {
        foreach (UnityAction call in listeners.ToArray())
            call();
    }

    /// <summary>Instantiate's copy: a listener on an object of the copied hierarchy calls the copy.</summary>
    internal UnityEvent Copy(Func<object, object> remap)
    {
        UnityEvent copy = new UnityEvent();
        foreach (UnityAction call in listeners)
        {
            object target = remap(call.Target);
            copy.listeners.Add(target == call.Target ? call : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method));
        }
        return copy;
    }
}
