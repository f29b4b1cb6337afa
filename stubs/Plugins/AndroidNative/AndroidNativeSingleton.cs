// Stand-in for the Android native plug-in's singleton base: one kept GameObject per manager, whose answers arrive on the next frame, as the device's do.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AndroidNativeSingleton<T> : MonoBehaviour where T : AndroidNativeSingleton<T>
{
    private static T _instance;
    private readonly List<KeyValuePair<int, Action>> _answers = new List<KeyValuePair<int, Action>>();

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<T>();
                IsDestroyed = false;
            }
            return _instance;
        }
    }

    public static bool IsDestroyed { get; private set; }

    // Runs the answer on a later frame than this one.
    protected void Answer(Action answer)
    {
        _answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
    }

    private void Update()
    {
        List<KeyValuePair<int, Action>> due = _answers.FindAll(a => a.Key < Time.frameCount);
        _answers.RemoveAll(a => a.Key < Time.frameCount);
        foreach (KeyValuePair<int, Action> answer in due) answer.Value();
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
            IsDestroyed = true;
        }
    }
}
