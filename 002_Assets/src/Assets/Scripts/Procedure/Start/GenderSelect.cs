using UnityEngine;

public class GenderSelect : MonoBehaviour
{
	public GenderSelect()
	{}
}
