/*
 * Lets FindTransform be called on a GameObject, delegating to TR_SysCoreManagedFX.
 */
using UnityEngine;

public static class GameObjectExtension
{
	public static Transform FindTransform(this GameObject go, string name)
	{
		return TR_SysCoreManagedFX.FindTransform(go, name);
	}
}
