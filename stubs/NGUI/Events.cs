// Stand-in for NGUI's event side: EventDelegate lists, UICamera's messages to the touched object
// (OnPress, OnClick, OnHover, OnDrag...), UIEventListener delegates, UIButton's onClick list and
// UIButtonMessage's message.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    // The form a scene holds: a method of a script by name, with the arguments set in the scene
    // (for example the button's object for a handler that takes a GameObject).
    public EventDelegate(MonoBehaviour target, string methodName, params object[] arguments)
    {
        callback = () =>
        {
            System.Reflection.MethodInfo m = target == null ? null : Engine.Method(target.GetType(), methodName, arguments.Length);
            if (m == null)
            {
                Debug.LogError("EventDelegate: " + methodName + " not found");
                return;
            }
            Engine.Call(target, m, arguments);
        };
    }

    public void Execute() { callback?.Invoke(); }

    // Runs each delegate of the list in order.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            del?.Execute();
        }
    }

    // Adds the callback once: a callback already in the list is not added again.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate found = list.Find(d => d != null && d.callback == callback);
        if (found != null)
        {
            return found;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list?.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.callback == callback) > 0;
    }
}

// Sends NGUI's touch messages to an object as NGUI's camera does; the host (Player or a test)
// touches the interface through Click, Press, Hover and Drag.
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject { get; set; }

    // The message goes to every script of the object, as NGUI sends it; an inactive object or a
    // disabled button gets nothing (its collider is off).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        foreach (UIButton button in go.GetComponents<UIButton>())
        {
            if (!button.isEnabled)
            {
                return;
            }
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // A click: the pointer comes over the object, presses, releases and clicks there.
    public static void Click(GameObject go)
    {
        Hover(go, true);
        Press(go, true);
        Press(go, false);
        Notify(go, "OnClick", null);
    }

    public static void Press(GameObject go, bool pressed) { Notify(go, "OnPress", pressed); }

    public static void Hover(GameObject go, bool over)
    {
        if (over)
        {
            hoveredObject = go;
        }
        else if (hoveredObject == go)
        {
            hoveredObject = null;
        }
        Notify(go, "OnHover", over);
    }

    public static void Drag(GameObject go, Vector2 delta) { Notify(go, "OnDrag", delta); }
    public static void DragOver(GameObject go, GameObject dragged) { Notify(go, "OnDragOver", dragged); }
    public static void DragOut(GameObject go, GameObject dragged) { Notify(go, "OnDragOut", dragged); }
}

// Delegates on an object that its touch messages call.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick() { onClick?.Invoke(gameObject); }
    private void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
    private void OnHover(bool isOver) { onHover?.Invoke(gameObject, isOver); }
    private void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }
    private void OnDragOver(GameObject dragged) { onDragOver?.Invoke(gameObject); }
    private void OnDragOut(GameObject dragged) { onDragOut?.Invoke(gameObject); }
}

// A button's look per state: the color of its widget.
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    private Color? defaultColorValue;

    public State state { get; private set; } = State.Normal;

    // The widget's own color, taken when first asked.
    public Color defaultColor
    {
        get
        {
            if (defaultColorValue == null)
            {
                UIWidget widget = GetComponent<UIWidget>();
                defaultColorValue = widget != null ? widget.color : Color.white;
            }
            return defaultColorValue.Value;
        }
        set { defaultColorValue = value; }
    }

    // Back in the normal state the widget shows its default color again.
    public virtual void SetState(State newState, bool immediate)
    {
        Color normal = defaultColor;
        state = newState;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null && newState == State.Normal)
        {
            widget.color = normal;
        }
    }
}

public class UIButton : UIButtonColor
{
    private bool enabledValue = true;
    private string normalSpriteValue;

    // The button whose onClick list runs now.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    // The sprite of the normal state; setting it shows it when the button is in that state.
    public string normalSprite
    {
        get
        {
            if (normalSpriteValue == null)
            {
                normalSpriteValue = GetComponent<UISprite>()?.spriteName;
            }
            return normalSpriteValue;
        }
        set
        {
            normalSpriteValue = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null && state == State.Normal)
            {
                sprite.spriteName = value;
            }
        }
    }

    // A disabled button takes no touches (see UICamera.Notify).
    public bool isEnabled
    {
        get { return enabled && enabledValue; }
        set
        {
            enabledValue = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    public override void SetState(State newState, bool immediate)
    {
        string normal = normalSprite;
        base.SetState(newState, immediate);
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && newState == State.Normal && normal != null)
        {
            sprite.spriteName = normal;
        }
    }

    // What a click on the button does: its onClick delegates run, with current set to it.
    public void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

// A click sends the message named in the scene to the target object (the button's own if none is set).
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
        {
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
