/*
 * Measures how much the used heap and real time have changed since a baseline. The static members
 * keep one global baseline under the name given to Init. Each instance keeps its own baseline, set
 * when it is constructed. Every baseline refresh calls CallMemoryInfo first and only then reads
 * UsedHeapSize.
 */
using UnityEngine;


public class PMOMemCheck
{
    static public string strClassName;
    static public int s_startMem;
    static public float s_startTime;

    string szName;
    int startMem;
    float startTime;

    public PMOMemCheck(string szName)
    {
        this.szName = szName;
        Reset();
    }

    static public void Init(string szMain)
    {
        strClassName = szMain;
        reset();
    }

    static public void reset()
    {
        KakaoManager.Instance.CallMemoryInfo();
        s_startMem = AssetBundleManager.UsedHeapSize;
        s_startTime = Time.realtimeSinceStartup;
    }

    static public void checkandreset(string szDesc)
    {
    }

    static public void check(string szDesc)
    {
        float memDesc = (float)((float)(AssetBundleManager.UsedHeapSize) - (float)(s_startMem));
        float timeDesc = Time.realtimeSinceStartup - s_startTime;

        KakaoManager.Instance.CallMemoryInfo();
    }

    public void Reset()
    {
        KakaoManager.Instance.CallMemoryInfo();
        startMem = AssetBundleManager.UsedHeapSize;
        startTime = Time.realtimeSinceStartup;
    }

    public void Check(string szDesc)
    {
        float memDesc = (float)((float)AssetBundleManager.UsedHeapSize - (float)startMem);
        float timeDesc = Time.realtimeSinceStartup - startTime;

        KakaoManager.Instance.CallMemoryInfo();
    }

    /// <summary>
    /// Check runs before Reset, so the next interval is measured from after this report.
    /// </summary>
    public void CheckAndReset(string szDesc)
    {
        Check(szDesc);
        Reset();
    }

    /// <summary>
    /// Returns the seconds since the instance's time baseline and moves that baseline to now, so
    /// repeated calls give the gap between calls. For example, with a baseline of 10.0 and a call
    /// at 12.5, the result is 2.5 and the next call measures from 12.5. The memory baseline is left
    /// unchanged.
    /// </summary>
    public float GetDeltaTime()
    {
        float fTime = Time.realtimeSinceStartup - startTime;
        startTime = Time.realtimeSinceStartup;

        return fTime;
    }

    /// <summary>
    /// Works like GetDeltaTime but for heap size, after a memory-info call. For example, with a
    /// baseline of 1000 and a current size of 1500, it returns 500 and the new baseline is 1500.
    /// </summary>
    public int GetDiffMemory()
    {
        KakaoManager.Instance.CallMemoryInfo();
        int nMem = AssetBundleManager.UsedHeapSize - startMem;
        startMem = AssetBundleManager.UsedHeapSize;

        return nMem;
    }
}
