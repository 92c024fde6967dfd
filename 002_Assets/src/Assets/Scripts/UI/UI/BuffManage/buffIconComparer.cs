/*
 * Sorts buffData by ascending buffType. Equal types compare as equal, so their relative order
 * after a sort is not fixed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuffIconComparer : IComparer<buffData>
{
	public BuffIconComparer()
	{
	}
	
	public int Compare(buffData type1,buffData type2)
	{
		if(type1.buffType > type2.buffType)
			return 1;
		else if(type1.buffType == type2.buffType)
			return 0;
		else
			return -1;
	}
}
