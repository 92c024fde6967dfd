/*
 * Shared radian constants for half pi, pi and two pi.
 */
using UnityEngine;

public class Constant
{
	public static float PI_H = 0.5f * Mathf.PI;
	public static float PI = Mathf.PI;
	public static float PI2 = 2.0f * Mathf.PI;
}
