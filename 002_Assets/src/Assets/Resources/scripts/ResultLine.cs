/*
 * Holds line GameObjects, eight slots by default, with no behaviour of its own.
 */
using UnityEngine;

public class ResultLine : MonoBehaviour
{
	public GameObject[] goLine = new GameObject[8];
}
