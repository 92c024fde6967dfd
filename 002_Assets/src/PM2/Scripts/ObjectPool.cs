/*
 * Provides a static Instance that returns the most recently constructed ObjectPool, or null until
 * one has been constructed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PoolCreateOrRetrieveResult
{
    public UnityEngine.Object objRef;
    public bool bCreate; //true : 새로생성, false : 생성하지않음
}

public class ObjectRef
{
    public UnityEngine.Object obj;
    public float lastAccessTime;
    public bool dontUnload;
}

public class ObjectPool
{
    static ObjectPool _objectPool;

    Dictionary<string, ObjectRef> dicObjectPool = new Dictionary<string, ObjectRef>();

    /// <summary>
    /// Each construction replaces the instance that Instance returns.
    /// </summary>
    public ObjectPool()
    {
        _objectPool = this;
    }

    public static ObjectPool Instance
    {
        get
        {
            return _objectPool;
        }
    }

    ~ObjectPool()
    {
    }

    public void Update()
    {
    }
}
