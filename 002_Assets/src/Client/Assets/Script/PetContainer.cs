/*
 * Groups an equipment item and its slot with the scene objects, collider, and animation and sound
 * names that go with it.
 */
using UnityEngine;

public class PetContainerInfo
{
    public short slot;                      //装备背包里的位置，对象是道具
    public EquipItem item;                  //道具数据
    public GameObject petObj;               //层叠槽中的层叠物对象
    public GameObject petSNGObj;            //从层叠槽中分离出来的对象
    public CapsuleCollider collider;        //碰撞体
    public string szIdleAni;                //选中时要播放的动画名称
    public string szTouchAni;               //被触碰时要播放的动画名称
    public string szSound;                  //被触碰时要播放的声音名称
    /// <summary>
    /// Only the slot and the item are set here, so the object, collider and name fields stay null
    /// until something assigns them.
    /// </summary>
    public PetContainerInfo(short slot, EquipItem Item)
    {
        this.slot = slot;
        item = Item;
    }
};
