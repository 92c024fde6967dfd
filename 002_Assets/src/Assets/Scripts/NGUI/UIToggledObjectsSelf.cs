/*
 * Shows or hides two lists of objects whenever the UIToggle on the same object changes: activate
 * follows the toggle's value, and deactivate follows its opposite.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjectsSelf : MonoBehaviour
{
	public List<GameObject> activate;
	public List<GameObject> deactivate;

	[HideInInspector][SerializeField] GameObject target;
	[HideInInspector][SerializeField] bool inverse = false;
	
	void Awake ()
	{
		// A single serialized target is moved into one list only when both lists are empty;
		// otherwise it is dropped.
		if (target != null)
		{
			if (activate.Count == 0 && deactivate.Count == 0)
			{
				if (inverse) deactivate.Add(target);
				else activate.Add(target);
			}
			else target = null;
		}
		
		UIToggle toggle = GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle ()
	{
		if (enabled)
		{
			for (int i = 0; i < activate.Count; ++i)
				Set(activate[i], UIToggle.current.value);

			for (int i = 0; i < deactivate.Count; ++i)
				Set(deactivate[i], !UIToggle.current.value);
		}
	}

	void Set (GameObject go, bool state)
	{
		if (go != null) NGUITools.SetActiveSelf(go, state);
	}
}
