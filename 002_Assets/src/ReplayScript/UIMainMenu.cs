/*
 * Declares the main menu's window IDs, menu icons and sub-menu entries, plus a label table for
 * those sub-menu entries.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;


public class UIMainMenu : UIWindow
{
    public enum WindowID
    {
        /// <summary>
        /// Later members count up by one, so SubMenu is 8018.
        /// </summary>
        StatusDetail = 8000,
        StatusDetailAdd,
        Inventory,
        Option,
        ScheduleList,
        SchedulePopup,
        QuestList,
        Quest,
        SubQuestInfo,
        FamilyInfo,
        HighScoreCard,
        HighScoreCardPreview,
        Gamble,
        Roulette,
        Mailbox,
        Ranking,
        FriendItem,
        Event,
        SubMenu,
    }

    /// <summary>
    /// Holds one label per eSubMenu member in the same order, 23 in all, so (int)eSubMenu indexes
    /// its label; for example, Facebook is 19 and picks the literal "Facebook". The labels are
    /// resolved once, when the static fields initialize, and new hides an inherited member of the
    /// same name.
    /// </summary>
    public new static string[] aSubMenuName = new string[] { 
                                                    StringDefine.Get(90), StringDefine.Get(91), StringDefine.Get(92), 
                                                    StringDefine.Get(93), StringDefine.Get(94), StringDefine.Get(95), 
                                                    StringDefine.Get(96), StringDefine.Get(97), StringDefine.Get(98),
													StringDefine.Get(99), StringDefine.Get(100), StringDefine.Get(101), 
                                                    StringDefine.Get(102), StringDefine.Get(103), StringDefine.Get(104),
													StringDefine.Get(105), "쿠폰입력", "홈페이지",
                                                    StringDefine.Get(107), "Facebook", "공략",
                                                    StringDefine.Get(106), StringDefine.Get(108)};

    public enum eMenuIcon
    {
        /// <summary>
        /// Values run from 0 to 8 in declaration order.
        /// </summary>
        Child = 0,
        Cube,
        Quest,
        Store,
        Storage,
        Schedule,
        Town,
        Ranking,
        System
    }

    public enum eSubMenu
    {
        Status = 0,
        Talk,
        Condition,
        HighScores,
        Album,
        MyFamily,
        Education,
        Arbeit,
        Battle,
        Rest,
        Church,
        Roulette,
        Castle,
        Hospital,
        Restaurant,
        Gamble,
        Coupon,
        Homepage,
        Notice,
        Facebook,
        Menual,
        Option,
        NewGame,
    }
}
