/*
 * Identifies which of a popup's two buttons was pressed.
 */
using System;

public enum ClickedBtn
{
	OK,
	CANCEL
}
