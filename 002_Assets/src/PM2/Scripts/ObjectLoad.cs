/*
 * Loads named assets from asset bundles one at a time, driven by Update and a coroutine. Requests
 * for a name that is already queued join that LoadCommand, so one load serves several callbacks.
 * Finished plain objects are cached by name, so later requests get their callback at once.
 * DownloadABResource and DelABResource keep a separate reference-counted ABResource per bundle
 * name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class _Command
{
    public string szABName;
    public LoadCompleted funcLoadCompleted;
    public object param;

    public _Command(LoadCompleted func, object param, string szABName)
    {
        this.szABName = szABName;
        funcLoadCompleted = func;
        this.param = param;
    }
}

/// <summary>
/// One pending load. When bBundleAB is set, callbacks receive the ABResource itself instead of the
/// object from GetObject.
/// </summary>
public class LoadCommand
{
    public string szName;
    public ABResource abRes;
    public bool bBundleAB;
    public List<_Command> CommandList = new List<_Command>();
}

/// <summary>
/// 레퍼런스가 카운트 되는 ABResource
/// </summary>
public class refCountedABResource
{
    public ABResource abRes;
    public int cnt;
}
public class ObjectLoad : MonoBehaviour
{

    public class _cachedObject
    {
        public string szName;
        public System.Object res;
        public float fLastAccessTime;
    }


    /// <summary>
    /// Orders entries by ascending last access time, so the least recently used comes first.
    /// </summary>
    public class CachedObjectComparer : IComparer<_cachedObject>
    {
        public int Compare(_cachedObject info1, _cachedObject info2)
        {
            if (info1.fLastAccessTime > info2.fLastAccessTime)
                return 1;
            else if (info1.fLastAccessTime == info2.fLastAccessTime)
                return 0;
            else
                return -1;
        }
    }

    /// <summary>
    /// The command the coroutine is working on. While it is non-null, Update starts no other load.
    /// </summary>
    LoadCommand _curLoading;
    int MaxCacheSize = 20;
    int ResizeCahe = 5;

    List<LoadCommand> loadCommandQueue = new List<LoadCommand>();

    Dictionary<string, _cachedObject> dicCachedObject = new Dictionary<string, _cachedObject>();

    /// <summary>
    /// ABResource가 레퍼런스 카운팅된다.
    /// </summary>
    Dictionary<string, refCountedABResource> dicCachedABResource = new Dictionary<string, refCountedABResource>();


    /// <summary>
    /// 오브젝트 캐쉬 초기화.
    /// 스테이지 전환시 호출할것.
    /// 기존 캐시에 남아있는 데이타를 참조할수 없다면 런타임 메모리가 증가하므로
    /// 새로 캐쉬에 추가해줄필요가 있다.
    /// </summary>
    public void Clear()
    {
        dicCachedObject.Clear();
    }

    public void CacheClear()
    {
        // clearAll
        dicCachedObject.Clear();
    }

    /// <summary>
    /// abReference to Manager
    /// 레퍼런스 카운팅.
    /// </summary>
    public ABResource DownloadABResource(string name)
    {
        refCountedABResource refResource;

        string abName = AssetBundleManager.Instance.GetAssetBundleName(name);

        if (dicCachedABResource.TryGetValue(abName, out refResource))
        {
            refResource.cnt++;
            return refResource.abRes;
        }

        refResource = new refCountedABResource();
        refResource.abRes = new ABResource(abName);
        refResource.cnt++;
        dicCachedABResource.Add(abName, refResource);
        return refResource.abRes;
    }


    /// <summary>
    /// 팁 : DownloadABResource로 참조횟수를 증가시킨때, 반드시 참조횟수를 감소시켜준다.
    /// 레퍼런스카운트가 0이 되면 close된다.
    /// </summary>
    public void DelABResource(string name)
    {
        refCountedABResource refResource;

        string abName = AssetBundleManager.Instance.GetAssetBundleName(name);

        if (dicCachedABResource.TryGetValue(abName, out refResource))
        {
            refResource.cnt--;
            if (refResource.cnt == 0)
            {
                refResource.abRes.Close();    //번들 Close
                dicCachedABResource.Remove(abName);
            }
        }
    }

    /// <summary>
    /// A command leaves the queue only after its load finishes, so true means nothing is pending
    /// and nothing is in progress.
    /// </summary>
    public bool IsLoadCompleted()
    {
        return loadCommandQueue.Count == 0;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The first command stays in the queue until it finishes, so commands are served strictly
        // in the order they were queued.
        if (loadCommandQueue.Count == 0)
            return;

        if (_curLoading == null)
        {
            _curLoading = loadCommandQueue[0];
            StartCoroutine(StartDownAndLoad());
        }
    }



    /// <summary>
    /// Waits one frame at a time until the resource reports done.
    /// </summary>
    IEnumerator StartDownAndLoad()
    {
        if (_curLoading != null)    //처음시작하자마자 네트워크 문제 생겨서 null일때가 있음.
        {
            while (_curLoading.abRes.IsDone() == false)
            {
                yield return null;
            }

            {
                // The command is removed and _curLoading cleared before the callbacks run, and the
                // object is cached only after them. So a LoadObject for the same name made from
                // inside a callback queues a fresh load.
                loadCommandQueue.Remove(_curLoading);

                LoadCommand com = _curLoading;

                _curLoading = null;

                {
                    object objData;
                    // When bEx is set, every callback gets null and nothing is cached.
                    if (com.abRes.bEx)
                        objData = null;
                    else if (com.bBundleAB)
                        objData = (System.Object)com.abRes;
                    else
                        objData = (System.Object)com.abRes.GetObject();

                    foreach (_Command _com in com.CommandList)
                    {
                        if (_com.funcLoadCompleted != null)
                        {
                            _com.funcLoadCompleted(objData, _com.param);
                        }
                    }

                    // Only plain objects are cached; bundle-mode results are not.
                    if (com.abRes.bEx == false && com.bBundleAB == false)
                    {
                        if (!dicCachedObject.ContainsKey(com.szName))
                        {
                            _cachedObject _obj = new _cachedObject();

                            _obj.res = objData; // Link
                            _obj.fLastAccessTime = Time.time;
                            _obj.szName = com.szName;

                            dicCachedObject.Add(com.szName, _obj);
                        }
                    }
                }

                // Close runs for every finished command, including bundle-mode ones whose
                // ABResource was passed to the callbacks.
                com.abRes.Close();    // Bundle release
                com.CommandList.Clear();
            }
        }
    }

    /// <summary>
    /// 오브젝트 로딩이되고 있는 상황인가.
    /// 안되고 있는 상황이면 마을에서 두번 로딩해도 됨.
    /// </summary>
    /// <returns></returns>
    public bool IsLoadingObject(string name)
    {
        LoadCommand com = loadCommandQueue.Find((LoadCommand _com) =>
            {
                if (_com.szName == name)
                    return true;
                return false;
            });

        return (com != null);
    }
    /// <summary>
    /// 오브젝트를 비동기 로딩한다. (로딩이후 캐쉬에 클론 저장한다.)
    /// </summary>
    /// <param name="name">오브젝트 에셋 명</param>
    /// <param name="func">오브젝트 로딩이 다되었을 경우 호출될 함수</param>
    /// <param name="param">꼬리표</param>
    public void LoadObject(string name, LoadCompleted func, System.Object param)
    {
        LoadObject(name, null, func, param, false);
    }

    public void LoadBundleObject(string name, LoadCompleted func, System.Object param)
    {
        LoadObject(name, null, func, param, true);
    }


    /// <summary>
    /// On a cache hit, func is called immediately and synchronously and the access time is
    /// refreshed; with a null func, a hit does nothing. Otherwise, a queued command with the same
    /// name only gains another callback, keeping the first request's bundle mode. Each callback
    /// receives its own param.
    /// </summary>
    public void LoadObject(string name, string abName, LoadCompleted func, object param, bool bABBundle)
    {
        _cachedObject _obj;
        string _key;

        if (abName != null)
            _key = abName;
        else
            _key = name;

        if (dicCachedObject.TryGetValue(_key, out _obj))
        {
            if (func != null)
            {
                _obj.fLastAccessTime = Time.time;
                func(_obj.res, param);
            }
        }
        else
        {
            LoadCommand _com = loadCommandQueue.Find((LoadCommand _c) =>
            {
                if (_c.szName == name)
                {
                    return true;
                }

                return false;
            });

            if (_com == null)
            {
                _com = new LoadCommand();

                _com.szName = name;
                _com.bBundleAB = bABBundle;
                if (abName != null)
                {
                    // With a bundle name, the object is loaded from inside that bundle.
                    _com.abRes = new ABResource(abName, true);  //번들안의 오브젝트 로드
                }
                else
                    _com.abRes = new ABResource(name);

                _com.CommandList.Add(new _Command(func, param, abName));

                loadCommandQueue.Add(_com);
            }
            else
            {
                _com.CommandList.Add(new _Command(func, param, abName));
            }
        }
    }

    /// <summary>
    /// 캐시저장된 오브젝트를 삭제시킨다.
    /// 명시적인 호출을 통해 제거함으로 필요시에만 호출해준다.
    /// </summary>
    public void RemoveObject(string cachedObjName)
    {
        if (dicCachedObject.ContainsKey(cachedObjName))
        {
            dicCachedObject.Remove(cachedObjName);
        }
    }
}
