/*
 * Window type UIMailSend deriving from UIWindow, declaring no members of its own.
 */
using UnityEngine;

public class UIMailSend : UIWindow
{
}
