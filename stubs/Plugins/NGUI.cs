// Stand-in for the NGUI plug-in: only the members this project calls; no drawing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    public bool useMouse = true;
    public bool useTouch = true;
    public int eventReceiverMask = -1;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public Color hover = Color.white;

    /// <summary>
    /// Checks only enabled and never sets a current button, unlike NGUI's UIButton, which exposes
    /// UIButton.current to its handlers during the call.
    /// </summary>
    private void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

[Serializable]
public class EventDelegate
{
    [Serializable]
    public class Parameter
    {
        public object value;

        public Parameter()
        {
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo method = FindMethod(-1);
        int count = method != null ? method.GetParameters().Length : 0;
        parameters = new Parameter[count];
        for (int i = 0; i < count; i++)
        {
            parameters[i] = new Parameter();
        }
    }

    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        int given = parameters != null ? parameters.Length : 0;
        MethodInfo method = FindMethod(given) ?? FindMethod(-1);
        if (method == null)
        {
            return;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            object value = i < given && parameters[i] != null ? parameters[i].value : null;
            if (value == null && infos[i].ParameterType.IsValueType)
            {
                value = Activator.CreateInstance(infos[i].ParameterType);
            }
            args[i] = value;
        }
        method.Invoke(target, args);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    private MethodInfo FindMethod(int parameterCount)
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return null;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name == methodName && (parameterCount < 0 || method.GetParameters().Length == parameterCount))
                {
                    return method;
                }
            }
        }
        return null;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private string mValue;

    public string value
    {
        get
        {
            return mValue;
        }
        set
        {
            if (mValue != value)
            {
                mValue = value;
                current = this;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private bool mValue;

    public bool value
    {
        get
        {
            return mValue;
        }
        set
        {
            if (mValue != value)
            {
                mValue = value;
                current = this;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Does nothing in this stub, unlike NGUI, which moves the view back to its start.
    /// </summary>
    public void ResetPosition()
    {
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void AddChild(Transform t)
    {
        t.SetParent(transform, false);
        Reposition();
    }

    /// <summary>
    /// Lays out active children in one column, cellHeight apart and going down; NGUI's UIGrid also
    /// uses cellWidth, its arrangement and sorting.
    /// </summary>
    public void Reposition()
    {
        Transform grid = transform;
        int index = 0;
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            if (child != null && child.gameObject.activeSelf)
            {
                float y = index == 0 ? 0f : -cellHeight * index;
                child.localPosition = new Vector3(0f, y, 0f);
                index++;
            }
        }
    }

    private void OnEnable()
    {
        Reposition();
    }
}
