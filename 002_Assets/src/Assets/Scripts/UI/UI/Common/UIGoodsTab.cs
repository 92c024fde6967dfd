/*
 * Declares an empty class; the alias maps TItem to a 64-bit unsigned integer.
 */
using System;
using UnityEngine;

using TItem = System.UInt64;

public class UIGoodsTab
{

}
