/*
 * Holds four scale vectors: minimum age, maximum age, thin, fat.
 */
using UnityEngine;

public class ScaleData
{
    public Vector3 vMinAgeScale;
    public Vector3 vMaxAgeScale;
    public Vector3 vThinScale;
    public Vector3 vFatScale;
}
