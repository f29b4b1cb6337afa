// The player's fingers: touches typed on the start's standard input, one a line, each delivered between frames
// as Unity and the plug-ins deliver that touch (README, "Playing").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Touches
{
    static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    static readonly Queue<Action> gesture = new Queue<Action>();
    static float waitUntil;
    static GameObject held;

    /// <summary>Reads the input on its own thread; its end leaves the game running.</summary>
    public static void Listen()
    {
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); }) { IsBackground = true }.Start();
    }

    /// <summary>Between two frames: a held object's OnMouseDrag; the next step of a gesture under way, else the next
    /// line once a wait is over.</summary>
    public static void Next()
    {
        if (held != null && held.activeInHierarchy) Under(held, () => held.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver));
        if (gesture.Count > 0) { gesture.Dequeue()(); return; }
        if (Time.unscaledTime < waitUntil || !lines.TryTake(out string line)) return;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        Console.WriteLine("[touch] " + string.Join(" ", words));
        bool named = words.Length > 1 && (words[0] == "tap" || words[0] == "drag" || words[0] == "swipe" || words[0] == "hold" || words[0] == "look");
        GameObject target = named ? Find(words[1]) : null;
        if (named && target == null)
        {
            Console.WriteLine("[touch] no active object " + words[1]);
            return;
        }
        if (named && target.GetComponent<Collider>() is Collider collider && !collider.enabled && words[0] != "look")
        {
            Console.WriteLine("[touch] " + words[1] + " takes no touch: its collider is off");
            return;
        }
        switch (words[0])
        {
            case "tap": Tap(target); break;
            case "drag": Drag(target, new Vector2(Number(words, 2), Number(words, 3))); break;
            case "swipe": Swipe(target, new Vector2(Number(words, 2), Number(words, 3))); break;
            case "pinch": Pinch(Number(words, 1)); break;
            case "hold": Hold(target); break;
            case "release": Release(); break;
            case "back": Engine.PressBack(); break;
            case "look": Look(target); break;
            case "key": if (Enum.TryParse(words.Length > 1 ? words[1] : "", true, out KeyCode key)) Engine.PressKey(key); else Console.WriteLine("[touch] no key " + line); break;
            case "wait": waitUntil = Time.unscaledTime + Number(words, 1); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("[touch] unknown command " + words[0]); break;
        }
    }

    static float Number(string[] words, int at)
    {
        return words.Length > at && float.TryParse(words[at], NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0f;
    }

    static void Tap(GameObject target)
    {
        Under(target, () =>
        {
            target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            target.GetComponent<tk2dUIItem>()?.SimulateClick();
            Send("OnTap", new TapGesture(), target, ScreenPoint(target));
        });
    }

    /// <summary>From the object's screen point: started once the finger has moved (5 points along the delta), as
    /// FingerGestures recognizes a drag, moved by the whole delta on the next frame, ended on the one after.</summary>
    static void Drag(GameObject target, Vector2 delta)
    {
        Vector2 from = ScreenPoint(target), to = new Vector2(from.x + delta.x, from.y + delta.y);
        Vector3 step = ((Vector3)delta).normalized * Mathf.Min(5f, ((Vector3)delta).magnitude);
        Vector2 moved = new Vector2(from.x + step.x, from.y + step.y);
        Under(target, () => Send("OnDrag", new DragGesture { State = GestureRecognitionState.Started, StartSelection = target, StartPosition = from }, target, moved));
        gesture.Enqueue(() => Send("OnDrag", new DragGesture { State = GestureRecognitionState.InProgress, StartSelection = target, StartPosition = from }, null, to));
        gesture.Enqueue(() => Send("OnDrag", new DragGesture { State = GestureRecognitionState.Ended, StartSelection = target, StartPosition = from }, null, to));
    }

    /// <summary>A quick flick from the object: the touch goes down on it (OnMouseDown, OnMouseUp) and a SwipeGesture
    /// from its screen point by the delta is sent as OnSwipe.</summary>
    static void Swipe(GameObject target, Vector2 delta)
    {
        Vector2 from = ScreenPoint(target);
        Under(target, () =>
        {
            target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            Send("OnSwipe", new SwipeGesture { StartSelection = target, StartPosition = from }, null, new Vector2(from.x + delta.x, from.y + delta.y));
        });
    }

    static void Pinch(float delta)
    {
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Send("OnPinch", new PinchGesture { State = GestureRecognitionState.Started, Gap = 200f }, null, centre);
        gesture.Enqueue(() => Send("OnPinch", new PinchGesture { State = GestureRecognitionState.InProgress, Gap = 200f + delta, Delta = delta }, null, centre));
        gesture.Enqueue(() => Send("OnPinch", new PinchGesture { State = GestureRecognitionState.Ended, Gap = 200f + delta }, null, centre));
    }

    static void Hold(GameObject target)
    {
        Engine.Press(true);
        held = target;
        if (target == null) return;
        Under(target, () =>
        {
            target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            target.GetComponent<tk2dUIItem>()?.SimulateHold(true);
        });
    }

    static void Release()
    {
        Engine.Press(false);
        GameObject target = held;
        held = null;
        if (target == null || !target.activeInHierarchy) return;
        Under(target, () =>
        {
            target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            target.GetComponent<tk2dUIItem>()?.SimulateHold(false);
        });
    }

    /// <summary>What the screen shows of the object and of each active child: its sprite or text and its place.</summary>
    static void Look(GameObject target)
    {
        Console.WriteLine("[look] " + Seen(target.transform));
        foreach (Transform child in target.transform)
            if (child.gameObject.activeSelf) Console.WriteLine("[look]   " + Seen(child));
    }

    static string Seen(Transform t)
    {
        var sprite = t.GetComponent<tk2dBaseSprite>();
        var text = t.GetComponent<tk2dTextMesh>();
        return t.name + (sprite != null ? " " + sprite.CurrentSpriteName : "") + (text != null ? " \"" + text.text + "\"" : "") + " " + t.localPosition;
    }

    /// <summary>Delivers a touch on the object: while it runs, a ray from its screen point hits the object.</summary>
    static void Under(GameObject target, Action deliver)
    {
        Engine.Touched = target;
        try { deliver(); }
        finally { Engine.Touched = null; }
    }

    /// <summary>As FingerGestures sends a gesture: to the object that holds the ScreenRaycaster, with the object
    /// under the finger as its selection unless the raycaster ignores its layer.</summary>
    static void Send(string message, Gesture g, GameObject selection, Vector2 position)
    {
        g.Position = position;
        g.StartTime = Time.time;
        if (g.StartSelection == null) { g.StartSelection = selection; g.StartPosition = position; }
        foreach (var raycaster in UnityEngine.Object.FindObjectsOfType<ScreenRaycaster>())
        {
            bool ignored = selection != null && (raycaster.IgnoreLayerMask & (1 << selection.layer)) != 0;
            g.Selection = ignored ? null : selection;
            raycaster.gameObject.SendMessage(message, g, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Where the object is on the screen: through the GUI camera (tk2dUICamera) for an object on the GUI
    /// layer or under one, else through the main camera.</summary>
    static Vector2 ScreenPoint(GameObject target)
    {
        Camera camera = Camera.main;
        var gui = UnityEngine.Object.FindObjectOfType<tk2dUICamera>();
        for (Transform t = target.transform; t != null && gui != null; t = t.parent)
            if (t.gameObject.layer == LayerMask.NameToLayer("GUI")) { camera = gui.GetComponent<Camera>(); break; }
        return camera == null ? Vector2.zero : (Vector2)camera.WorldToScreenPoint(target.transform.position);
    }

    /// <summary>An active object by name or path, as GameObject.Find takes it, with #N for the N-th of that name.</summary>
    static GameObject Find(string name)
    {
        int index = 0, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (Matches(t, name) && index-- == 0) return t.gameObject;
        return null;
    }

    static bool Matches(Transform t, string path)
    {
        bool rooted = path.StartsWith("/");
        string[] names = path.Trim('/').Split('/');
        for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != names[i]) return false;
        return !rooted || t == null;
    }
}
