/*
 * Base class for data models, which add themselves to the DataManager singleton when constructed
 * so they can later be reset together. Each model keeps lists of callbacks keyed by an integer
 * type. Callers add and remove callbacks with RegisterHandler and UnregisterHandler, and
 * subclasses fire a type with Invoke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseDataModel
{
    /// <summary>
    /// Each type maps to its callbacks in registration order, and the same action may be listed
    /// more than once.
    /// </summary>
    protected Dictionary<int, List<Action<HandlerData>>> handlerDict = new Dictionary<int, List<Action<HandlerData>>>();

    protected BaseDataModel()
    {
        DataManager.Instance.RegisterDataModel(this);
    }

    public virtual void InitNetworkHandler()
    {
    }

    public abstract void Reset();

    public void TestBug()
    {
    }

    public class HandlerData
    {
        public HandlerData()
        {
        }
    }

    public void RegisterHandler(int type, Action<HandlerData> action)
    {
        if (handlerDict.ContainsKey(type))
        {
            handlerDict[type].Add(action);
        }
        else
        {
            List<Action<HandlerData>> actionList = new List<Action<HandlerData>>();
            actionList.Add(action);
            handlerDict.Add(type, actionList);
        }
    }

    public void UnregisterHandler(int type, Action<HandlerData> action)
    {
        if (!handlerDict.ContainsKey(type))
        {
            return;
        }

        // A new list replaces the old one, so every copy of the action is dropped and a list being
        // walked by a running Invoke is left unchanged.
        List<Action<HandlerData>> newActionList = new List<Action<HandlerData>>();
        List<Action<HandlerData>> oldActionList = handlerDict[type];
        for (int index = 0; index < oldActionList.Count; index++)
        {
            if (oldActionList[index] != action)
            {
                newActionList.Add(oldActionList[index]);
            }
        }

        handlerDict[type] = newActionList;
    }

    protected void Invoke(int type, HandlerData data)
    {
        if (!handlerDict.ContainsKey(type))
        {
            return;
        }

        List<Action<HandlerData>> actionList = handlerDict[type];
        for (int index = 0; index < actionList.Count; index++)
        {
            actionList[index](data);
        }
    }
}
