/*
 * A UIWindow subclass holding only a store tab enum and one integer constant.
 */
using UnityEngine;

public class UIStore : UIWindow
{
    public enum TabType       
    {
        Store, Storage, Birthday, EventStore, CashOnly, EventCloth1, EventCloth2,
    }

    public const int ADD_INVEN_SLOT_RUBY = 5;
}
