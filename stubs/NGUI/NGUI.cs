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
    public virtual void Invalidate(bool includeChildren) { }
    public void UpdateAnchors() { }
    public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public Pivot pivot = Pivot.Center;
    public Vector2 localSize { get { return new Vector2(width, height); } }
    // bottom-left, top-left, top-right, bottom-right, in the widget's own space, around its pivot
    public Vector3[] localCorners
    {
        get
        {
            int p = (int)pivot;
            float x0 = -width * (p % 3) / 2f, y0 = -height * (2 - p / 3) / 2f;
            return new[] { new Vector3(x0, y0, 0), new Vector3(x0, y0 + height, 0), new Vector3(x0 + width, y0 + height, 0), new Vector3(x0 + width, y0, 0) };
        }
    }
    public UIPanel panel { get { return GetComponentInParent<UIPanel>(); } }
    public virtual void MakePixelPerfect() { }
    public void MarkAsChanged() { }
    public void SetDimensions(int w, int h) { width = w; height = h; }
    public void SetRect(float x, float y, float w, float h) { width = (int)w; height = (int)h; }
}

public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height, borderLeft, borderRight, borderTop, borderBottom, paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public Material spriteMaterial;
    public Texture texture { get { return spriteMaterial == null ? null : spriteMaterial.mainTexture; } }
    public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
    public BetterList<string> GetListOfSprites() { var l = new BetterList<string>(); foreach (var s in spriteList) l.Add(s.name); return l; }
    public void MarkAsChanged() { }
}

public class BetterList<T> : List<T>
{
    public int size { get { return Count; } }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
    public Type type;
    public FillDirection fillDirection;
    public bool invert;
    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UITexture : UIWidget { public Texture mainTexture; public Material material; public Shader shader; public Rect uvRect = new Rect(0, 0, 1, 1); }

public class UIFont : MonoBehaviour { public UIAtlas atlas; public Material material; public Font dynamicFont; public int defaultSize = 16; }

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline }
    public string text = "";
    public Font trueTypeFont;
    public UIFont bitmapFont;
    public int fontSize = 16;
    public FontStyle fontStyle;
    public Overflow overflowMethod;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public bool supportEncoding = true;
    public int maxLineCount;
    public int spacingX, spacingY;
    public bool applyGradient;
    public Color gradientTop = Color.white, gradientBottom = Color.white;
    public string processedText { get { return text; } }
    public void ProcessText() { }
}

public class UIPanel : UIRect
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
    public int depth;
    public int sortingOrder;
    public Clipping clipping;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;
    public bool widgetsAreStatic;
    public void Refresh() { }
    public void RebuildAllDrawCalls() { }
    public Vector3[] worldCorners { get { var p = transform.position; return new[] { p, p, p, p }; } }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public Scaling scalingStyle;
    public int manualHeight = 1136, manualWidth = 640, minimumHeight = 320, maximumHeight = 1536;
    public bool fitWidth, fitHeight = true;
    public int activeHeight { get { return manualHeight; } }
    public float pixelSizeAdjustment { get { return 1f; } }
    public static List<UIRoot> list { get { return FindObjectsOfType<UIRoot>().ToList(); } }
}

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject, selectedObject;
    public static Vector2 lastTouchPosition;
    public static int currentTouchID = -1;
    public bool useMouse = true, useTouch = true, allowMultiTouch = true;
    public LayerMask eventReceiverMask = -1;
}

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public GameObject tweenTarget;
    public Color hover = Color.white, pressed = Color.gray, disabledColor = Color.gray;
    public float duration = 0.2f;
    public Color defaultColor { get; set; } = Color.white;
    public State state { get; set; }
    public virtual void SetState(State s, bool instant) { state = s; }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public bool dragHighlight;
    bool mEnabled = true;
    public virtual bool isEnabled
    {
        get { return mEnabled && enabled; }
        set { mEnabled = value; SetState(value ? State.Normal : State.Disabled, true); }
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

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;
    public int group;
    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool isChecked { get { return value; } set { Set(value); } }
    public void Set(bool v) { if (value == v) return; value = v; current = this; EventDelegate.Execute(onChange); current = null; }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UIWidget foregroundWidget, backgroundWidget;
    public int numberOfSteps;
    float mValue = 1f;
    public float value
    {
        get { return mValue; }
        set { var v = Mathf.Clamp01(value); if (v == mValue) return; mValue = v; current = this; EventDelegate.Execute(onChange); current = null; }
    }
    public float sliderValue { get { return value; } set { this.value = value; } }
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UIProgressBar { public float barSize = 1f; }

public class UIInput : UIWidgetContainer
{
    public static UIInput current;
    public UILabel label;
    public int characterLimit;
    public string defaultText = "";
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";
    public bool isSelected { get; set; }
    public string value
    {
        get { return mValue; }
        set
        {
            var v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            if (label != null) label.text = v;
            current = this; EventDelegate.Execute(onChange); current = null;
        }
    }
    public string text { get { return value; } set { this.value = value; } }
    public void Submit() { current = this; EventDelegate.Execute(onSubmit); current = null; }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel textLabel;
    string mSelection;
    public string value
    {
        get { return mSelection; }
        set { if (mSelection == value) return; mSelection = value; if (textLabel != null) textLabel.text = value; current = this; EventDelegate.Execute(onChange); current = null; }
    }
    public string selection { get { return value; } set { this.value = value; } }
    public bool isOpen { get; private set; }
    public void AddItem(string text) { items.Add(text); }
    public void Clear() { items.Clear(); }
}

/// <summary>Lays its active children out in rows or columns of cellWidth x cellHeight.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public Arrangement arrangement;
    public Sorting sorting;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive = true, keepWithinPanel, animateSmoothly, sorted;
    public System.Comparison<Transform> onCustomSort;
    public bool repositionNow { set { if (value) Reposition(); } }
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        if (sorting == Sorting.Alphabetic || sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }
    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (var t in GetChildList())
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public class UITable : UIWidgetContainer { public int columns; public bool hideInactive = true; public void Reposition() { } }

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public Movement movement;
    public bool restrictWithinPanel = true, disableDragIfFits;
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public delegate void OnDragNotification();
    public OnDragNotification onDragStarted, onDragFinished, onStoppedMoving;
    public void ResetPosition() { transform.localPosition = Vector3.zero; var p = panel; if (p != null) p.clipOffset = Vector2.zero; }
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
    public void UpdateScrollbars() { }
    public void UpdatePosition() { }
    public void DisableSpring() { }
    public void MoveRelative(Vector3 relative) { transform.localPosition += relative; var p = panel; if (p != null) p.clipOffset -= (Vector2)relative; }
    public void MoveAbsolute(Vector3 absolute) { MoveRelative(absolute); }
    public bool RestrictWithinBounds(bool instant) { return false; }
}
public class UIDragScrollView : MonoBehaviour { public UIScrollView scrollView; }
public class UICenterOnChild : MonoBehaviour { public GameObject centeredObject; public void Recenter() { } public void CenterOn(Transform t) { centeredObject = t.gameObject; } }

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

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;
    public enum Style { Once, Loop, PingPong }
    public Style style;
    public float duration = 1f, delay;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor { get; private set; }
    bool forward = true;
    protected abstract void OnUpdate(float factor, bool isFinished);
    /// <summary>No time line here: a tween jumps to its end and runs onFinished.</summary>
    public void Play(bool forward)
    {
        this.forward = forward; enabled = true;
        tweenFactor = forward ? 1f : 0f;
        OnUpdate(tweenFactor, true);
        current = this; EventDelegate.Execute(onFinished); current = null;
    }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void ResetToBeginning() { tweenFactor = forward ? 0f : 1f; OnUpdate(tweenFactor, false); }
    public void Sample(float factor, bool isFinished) { tweenFactor = factor; OnUpdate(factor, isFinished); }
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from + (to - from) * f; }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var t = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        t.from = t.value; t.to = pos; t.duration = duration; t.Play(true);
        return t;
    }
}
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool finished) { transform.localScale = from + (to - from) * f; }
}
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f, bool finished) { var r = GetComponent<UIRect>(); if (r != null) r.alpha = from + (to - from) * f; }
}

/// <summary>NGUI's delegate holder: a target MonoBehaviour and a method name, or a callback.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    Callback mCallback;
    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
    public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }
    public bool isEnabled { get { return isValid && (target == null || target.enabled); } }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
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
            if (d.oneShot) list.Remove(d);
        }
    }
    public static bool IsValid(List<EventDelegate> list) { return list != null && list.Any(d => d != null && d.isValid); }
    public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); list.Add(new EventDelegate(callback)); }
    public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        var d = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(d);
        return d;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list.Any(d => d != null && d.Equals(ev))) return;
        list.Add(new EventDelegate(ev.target, ev.methodName) { oneShot = oneShot, mCallback = ev.mCallback });
    }
    public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.mCallback == callback) > 0; }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list.RemoveAll(d => d.Equals(ev)) > 0; }
    public override bool Equals(object obj)
    {
        var o = obj as EventDelegate;
        if (o == null) return false;
        if (mCallback != null) return mCallback == o.mCallback;
        return (object)target == o.target && methodName == o.methodName;
    }
    public override int GetHashCode() { return (methodName ?? "").GetHashCode(); }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent) { var g = new GameObject("GameObject"); if (parent != null) { g.transform.SetParent(parent.transform, false); g.layer = parent.layer; } return g; }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var g = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (parent != null) { g.transform.SetParent(parent.transform, false); g.layer = parent.layer; }
        return g;
    }
    public static T AddChild<T>(GameObject parent) where T : Component { return AddChild(parent).AddComponent<T>(); }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state) { foreach (Transform t in go.transform) t.gameObject.SetActive(state); }
    public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }
    public static void DestroyImmediate(UnityEngine.Object obj) { UnityEngine.Object.DestroyImmediate(obj); }
    public static float soundVolume { get; set; } = 1f;
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
    public static void MarkParentAsChanged(GameObject go) { }
    public static void BringForward(GameObject go) { }
    public static int CalculateNextDepth(GameObject go) { return 0; }
}
