/*
 * Declares an empty UIWindow subclass with no members of its own.
 */
using UnityEngine;
   
public class UIItemTooltip : UIWindow
{
	
}
