/*
 * Base for trail effects, updated each frame through virtual hooks that do nothing by default.
 */
using UnityEngine;

public class TrailBase
{
    public GameObject trailObj;
    public bool destory;
    public virtual void Update(float time){}
    public virtual void InitTrace(TR_TRACE trace, Transform trans){}
}
