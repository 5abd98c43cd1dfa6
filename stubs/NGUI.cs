// Stand-in for NGUI: not the UI kit. Widgets hold their values and run their EventDelegates; nothing is drawn.
// The engine's part presses a button by running its onClick, and types by setting an input's value.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

/// <summary>A widget's value; a change runs onChange.</summary>
public class UIValue<T> : MonoBehaviour
{
    T current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public T value
    {
        get { return current; }
        set
        {
            if (EqualityComparer<T>.Default.Equals(current, value)) return;
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIInput : UIValue<string>
{
    public string defaultText;
}

public class UIToggle : UIValue<bool> { }

/// <summary>A call of a named method on a behaviour, with a value for each of its parameters.</summary>
public class EventDelegate
{
    public class Parameter
    {
        public object value;
    }

    readonly MonoBehaviour target;
    readonly MethodInfo method;

    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = method.GetParameters().Select(p => new Parameter()).ToArray();
    }

    public void Execute() { method.Invoke(target, parameters.Select(p => p.value).ToArray()); }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray()) del.Execute();
    }
}
