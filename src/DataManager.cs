/*
 * Lazily created singleton that holds every registered data model in a set, so the whole set can
 * be reset with one call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DataManager
{
    private DataManager()
    {
        dataModelHash = new HashSet<BaseDataModel>();
    }

    private static DataManager mInstance = null;
    public static DataManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new DataManager();
            }
            return mInstance;
        }
    }

    private HashSet<BaseDataModel> dataModelHash;

    /// <summary>
    /// Each model is held once, so registering it again does nothing.
    /// </summary>
    public void RegisterDataModel(BaseDataModel model)
    {
        if (dataModelHash.Contains(model))
        {
            return;
        }
        dataModelHash.Add(model);
    }

    public void UnregisterDataModel(BaseDataModel model)
    {
        if (dataModelHash.Contains(model))
        {
            dataModelHash.Remove(model);
        }
    }

    public void ResetAllDataModel()
    {
        // The set is copied first, so a Reset that registers or unregisters models does not change
        // the set while it is being enumerated.
        List<BaseDataModel> tempDataModelList = new List<BaseDataModel>();
        foreach (var item in dataModelHash)
        {
            tempDataModelList.Add(item);
        }
        foreach (var item in tempDataModelList)
        {
            item.Reset();
        }
    }

    public void TestBug()
    {
        foreach (BaseDataModel item in dataModelHash)
        {
            item.TestBug();
        }
    }
}
