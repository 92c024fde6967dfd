/*
 * Moves the object vertically as the UI camera's orthographic size changes, measured from the
 * position taken in Start or SetPosition. fSign comes from that position's y, so objects below
 * zero move down and the others move up.
 */
using UnityEngine;

public class PositionStretch : MonoBehaviour
{
	public enum Type
	{
		None,
		Anchor,
		Rate,
	}
	
	private float fSize;
	private float fSign = 1;
	private Vector3 origin = Vector3.zero;
	
	public Type type;
	
	
	void Start ()
	{
		origin = transform.position;
		fSign = origin.y < 0 ? -1 : +1;
	}
	
	void Update ()
	{
		if (type == Type.None) return;
		
		if (fSize != UIManager.Inst.uiCamera.cachedCamera.orthographicSize)
		{
			fSize = UIManager.Inst.uiCamera.cachedCamera.orthographicSize;
			// Anchor shifts by the size's difference from 360: origin.y -300 at size 400 gives
			// -340. Rate scales instead: origin.y 180 at size 400 gives Lerp(0, 400, 0.5) = 200.
			if (type == Type.Anchor) transform.position = new Vector3(origin.x, origin.y + (fSize - 360f) * fSign, origin.z);
			else if (type == Type.Rate) transform.position = new Vector3(origin.x, Mathf.Lerp(0, fSize * fSign, Mathf.Abs(origin.y) / 360f), origin.z);
		}
	}
	
	public void SetPosition(Vector3 position)
	{
		origin = position;
		fSign = origin.y < 0 ? -1 : +1;
		// Zeroing fSize makes the next Update reposition against the new origin.
		fSize = 0;
	}
}
