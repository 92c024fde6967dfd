/*
 * Minimal event panel whose Show only toggles its GameObject and returns the flag it was given.
 */
using UnityEngine;

public class MEventBase : MonoBehaviour
{
	public virtual bool Show( bool bShow )
	{
		gameObject.SetActive(bShow);
		return bShow;
	}
}
