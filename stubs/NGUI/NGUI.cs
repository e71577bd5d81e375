// Stand-in for the NGUI UI kit: plain widgets that hold their values (no drawing), UIGrid.Reposition that lays
// out its children, and EventDelegate that really calls its target's method by name (private too).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public float alpha = 1f;
    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent { get { return transform.parent == null ? null : transform.parent.GetComponentInParent<UIRect>(); } }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public bool autoResizeBoxCollider;
    public virtual Vector4 border { get; set; }
    /// <summary>
    /// The corners are always centred on the widget's origin, as if its pivot were Center; NGUI
    /// offsets them by the widget's pivot.
    /// </summary>
    public Vector3[] localCorners
    {
        get { float w = width / 2f, h = height / 2f; return new[] { new Vector3(-w, -h), new Vector3(-w, h), new Vector3(w, h), new Vector3(w, -h) }; }
    }
    /// <summary>
    /// This does nothing here; NGUI resizes the widget to its sprite or text.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UISpriteData
{
    public string name = "Sprite";
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text = "";
    public Font trueTypeFont;
    public UIFont bitmapFont;
}

public class UIPanel : UIRect
{
    public int depth;
}

public class UIRoot : MonoBehaviour
{
    public int maximumHeight = 1536;
}

public class UICamera : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIWidgetContainer : MonoBehaviour { }

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool mEnabled = true;
    public virtual bool isEnabled
    {
        // This is true without any collider; NGUI's isEnabled is false for a button that has no
        // enabled collider.
        get { return mEnabled && enabled; }
        set { mEnabled = value; }
    }
    /// <summary>What NGUI does on a tap: runs onClick with UIButton.current set.</summary>
    protected virtual void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
public class UISlider : UIProgressBar { }

public class UIInput : UIWidgetContainer
{
    public int characterLimit;
    string mValue = "";
    public string value
    {
        get { return mValue; }
        set
        {
            var v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            mValue = v;
        }
    }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelection;
    public string value
    {
        get { return mSelection; }
        set { if (mSelection == value) return; mSelection = value; current = this; EventDelegate.Execute(onChange); current = null; }
    }
}

/// <summary>Lays its active children out in one row, cellWidth apart, in child order (NGUI's default arrangement).</summary>
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f, cellHeight = 200f;
    public void Reposition()
    {
        int x = 0;
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * x++, 0, t.localPosition.z);
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// This only zeroes the local position; NGUI moves the content to the start of its bounds
    /// within the panel.
    /// </summary>
    public void ResetPosition() { transform.localPosition = Vector3.zero; }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    void OnClick() { onClick?.Invoke(gameObject); }
    void OnPress(bool s) { onPress?.Invoke(gameObject, s); }
    public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
}

/// <summary>NGUI's delegate holder: a target MonoBehaviour and a method name, or a callback.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    Callback mCallback;
    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            // Only a method that takes no parameters is found; NGUI's EventDelegate also calls
            // methods with parameters.
            var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }
        Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray())
        {
            if (d == null) continue;
            d.Execute();
        }
    }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list.Any(d => d != null && d.Equals(ev))) return;
        list.Add(new EventDelegate(ev.target, ev.methodName) { mCallback = ev.mCallback });
    }
    public override bool Equals(object obj)
    {
        var o = obj as EventDelegate;
        if (o == null) return false;
        if (mCallback != null) return mCallback == o.mCallback;
        return (object)target == o.target && methodName == o.methodName;
    }
    public override int GetHashCode() { return (methodName ?? "").GetHashCode(); }
}

