/*
 * Declares an empty window type derived from UIWindow, with no members of its own.
 */
using UnityEngine;

public class UIIconConfirm : UIWindow
{

}
