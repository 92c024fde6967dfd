/*
 * Empty window type deriving from UIWindow, with no members of its own.
 */
using UnityEngine;

public class UIQuest : UIWindow
{
}
