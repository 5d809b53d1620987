// Stand-in for the NGUI plug-in: labels, the progress bar and slider, the grid, the position and
// scale tweens, event delegates and NGUITools.AddChild, as the game's scripts use them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIProgressBar : MonoBehaviour
{
    /// <summary>Runs when the value changes.</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private float mValue = 1f;

    /// <summary>From 0 to 1.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = Math.Clamp(value, 0f, 1f);
            if (mValue != clamped)
            {
                mValue = clamped;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>Lays its active children out in a row of cells.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    /// <summary>Repositions on the next Update.</summary>
    public bool repositionNow = false;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(index++ * cellWidth, 0, 0);
            }
        }
    }
}

/// <summary>
/// Plays from 'from' to 'to' over duration seconds of Time.deltaTime while enabled; at its end it
/// disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float mFactor = 0f;
    private float mDirection = 1f;

    void Update()
    {
        mFactor = Math.Clamp(mFactor + mDirection * Time.deltaTime / duration, 0f, 1f);
        Sample(mFactor);
        if (mFactor == (mDirection > 0 ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Back to the start of the direction it last played in.</summary>
    public void ResetToBeginning()
    {
        mFactor = mDirection > 0 ? 0f : 1f;
        Sample(mFactor);
    }

    public void PlayForward()
    {
        mDirection = 1f;
        enabled = true;
    }

    public void PlayReverse()
    {
        mDirection = -1f;
        enabled = true;
    }

    /// <summary>Replaces what runs at the end.</summary>
    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        onFinished.Add(new EventDelegate(callback));
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    private Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    /// <summary>Runs each of the list as it stands when called.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate item in list.ToArray())
        {
            item.mCallback();
        }
    }
}

public static class NGUITools
{
    /// <summary>Adds a copy of prefab below parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = GameObject.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }
}
