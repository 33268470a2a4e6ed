/*
 * Runs time-based tweens. Each Tween samples an AnimationCurve over its duration using unscaled
 * real time, reports the value to an update callback, then calls a finish callback. TweenManager
 * advances every live tween once per frame in LateUpdate and drops those that have finished.
 * AddTween works only after Init has created the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tween
{
    public delegate void OnEvent(float value);
    public int id;
    public float duration;
    public AnimationCurve curve;
    OnEvent OnUpdate;
    OnEvent OnFinished;

    private float startTime;
    private bool isPlaying;

    private GameManager gm
    {
        get
        {
            return GameManager.instance;
        }
    }

    /// <summary>
    /// Defaults to a 1 s linear curve from 0 to 1, with a no-op update and no finish callback.
    /// </summary>
    public Tween(int _id)
    {
        id = _id;
        duration = 1;
        curve = AnimationCurve.Linear(0, 0, 1, 1);
        OnUpdate += OnDefaultUpdate;
        OnFinished = null;
        isPlaying = true;
        startTime = Time.realtimeSinceStartup;
    }

    public Tween(int _id, AnimationCurve _curve, float _duration, OnEvent _onUpdate, OnEvent _onFinished)
    {
        id = _id;
        duration = _duration;
        curve = _curve;
        OnUpdate = _onUpdate;
        OnFinished = _onFinished;
        isPlaying = true;
        startTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// For example, with duration 0.5 started at 10.0, time 10.25 gives normalizedTime 0.5 and the
    /// curve's value there. Once normalizedTime reaches 1, OnUpdate and then OnFinished receive the
    /// same final value. Both callbacks are then cleared, and false tells the manager to remove the
    /// tween.
    /// </summary>
    public bool Evaluate(float time)
    {
        float normalizedTime = (time - startTime) / duration;
        float currentValue = curve.Evaluate(normalizedTime);

        if (OnUpdate != null)
        {
            OnUpdate(currentValue);
        }
        if (normalizedTime >= 1)
        {
            if (OnFinished != null)
            {
                OnFinished(currentValue);
                if (OnUpdate != null)
                {
                    OnUpdate -= OnDefaultUpdate;
                }
                if (OnFinished != null)
                {
                    OnFinished -= OnFinished;
                }
            }
            OnUpdate = null;
            OnFinished = null;
            return false;
        }
        return true;
    }

    void OnDefaultUpdate(float v) { }
}

public class TweenManager : MonoBehaviour
{
    List<Tween> tweens;
    int id = 0;

    private GameManager gm
    {
        get
        {
            return GameManager.instance;
        }
    }

    public TweenManager Init()
    {
        tweens = new List<Tween>();
        return this;
    }

    public Tween AddTween(AnimationCurve curve, float duration, Tween.OnEvent onUpdate, Tween.OnEvent onFinished)
    {
        Tween t = new Tween(id++, curve, duration, onUpdate, onFinished);
        tweens.Add(t);
        return t;
    }

    private void LateUpdate()
    {
        if (tweens == null)
        {
            return;
        }

        // Iterates backwards so that RemoveAt does not skip entries. Tweens added by callbacks
        // during the loop go to the end of the list and first run next frame.
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (!tweens[i].Evaluate(Time.realtimeSinceStartup))
            {
                tweens.RemoveAt(i);
            }
        }
    }
}
