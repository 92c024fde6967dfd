/*
 * Collects slot-to-item entries only while CatchItem is true. AddDelayItem returns that flag, so a
 * false result tells the caller nothing was recorded.
 */
using System.Collections.Generic;

public class DelayItem
{
    private static Dictionary<short, int> delayItems = new Dictionary<short, int>();
    public static bool CatchItem = false;
    public static bool AddDelayItem(short sSlot, int dwItem)
    {
        if (CatchItem)
        {
            // Only the first entry for a slot is kept; later items for the same slot are ignored.
            if (!delayItems.ContainsKey(sSlot))
                delayItems[sSlot] = dwItem;
        }
        return CatchItem;
    }

    public static bool AddDelayItem(short sSlot)
    {
        if (CatchItem)
        {
            if (!delayItems.ContainsKey(sSlot))
                delayItems[sSlot] = 0;
        }

        return CatchItem;
    }

    public static void FlushItem()
    {
        // Flushing does the same as ClearAll: capture is switched off and the recorded entries are
        // dropped.
        ClearAll();
    }

    public static void ClearAll()
    {
        CatchItem = false;
        delayItems.Clear();
    }
    
}
