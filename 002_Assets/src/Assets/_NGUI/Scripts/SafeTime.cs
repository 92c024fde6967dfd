/*
 * Works as a cooldown gate: SetEnabled turns the component on and restarts its timer, and Update
 * disables it once the time passes fMaxTime. Safe is true while it is disabled or absent.
 */
using UnityEngine;

public class SafeTime : MonoBehaviour
{
    float fTime = 0;
    float fMaxTime = 1.0f;

	void Update ()
    {
        fTime += Time.deltaTime;

        if (fTime > fMaxTime)
        {
            this.enabled = false;
        }
    }

    public static void SetEnabled(SafeTime safeTime, float fMaxTime)
    {
        if (safeTime)
        {
            safeTime.enabled = true;
            safeTime.fTime = 0;
            safeTime.fMaxTime = fMaxTime;
        }
    }

    public static bool Safe(SafeTime safeTime)
    {
        if (safeTime)
        {
            return !safeTime.enabled;
        }
        return true;
    }
}
