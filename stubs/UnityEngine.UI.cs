// Stand-in for the Unity engine (UnityEngine.UI), written from the project's callers.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}

public class Button : Behaviour
{
    public UnityEvent onClick = new UnityEvent();
}
