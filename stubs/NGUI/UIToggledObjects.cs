// Stand-in for the NGUI plug-in: UIToggledObjects, which shows the objects of a tab while its toggle is on (views use it
// for their tabs, as NGUI's prefabs do).
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake() { EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle); }

	public void Toggle()
	{
		bool on = UIToggle.current.value;
		if (!enabled) return;
		foreach (GameObject go in activate) NGUITools.SetActive(go, on);
		foreach (GameObject go in deactivate) NGUITools.SetActive(go, !on);
	}
}
