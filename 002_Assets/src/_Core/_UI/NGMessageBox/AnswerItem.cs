/*
 * Holds the button and text label of one answer entry, assigned in the inspector.
 */
using UnityEngine;

public class AnswerItem : MonoBehaviour 
{
	public UIButton Button;
	public UILabel  Text;
}
