/*
 * A scene singleton that queues player instances whose asset bundles are loading and steps them
 * each frame in LateUpdate until each reports completion. Equip calls map an item or slot type to
 * a change on a PlayerInstance. Types 8, 32 and 2 swap the body model and queue the instance, 4
 * changes glasses, 3 the cap, 1 the weapon and 7 the under texture; any other type does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour
{
    public GameObject rootObject;
    public WWW GirlPrefab;
    private List<PlayerInstance> mAssetbundleLoadList = new List<PlayerInstance>();

    // myself
    public PlayerInstance mMyselfInstance;

    static CharacterManager s_Instance = null;

    static public CharacterManager Instance
    {
        get
        {
            return s_Instance;
        }
    }

    public GameObject Myself
    {
        get
        {
            if (mMyselfInstance != null) return mMyselfInstance.rootGO;

            return null;
        }
    }

    void Awake()
    {
        // Instance stays null until this component's Awake runs, and a later CharacterManager
        // replaces it.
        s_Instance = this;
    }

    // 생성된 웹플레이어 프리팹에 Assetbundle 씌우기.
    public void AddNewInstance(PlayerInstance _new)
    {
        // Find compares references, so the same PlayerInstance is queued only once through this
        // method.
        PlayerInstance check = mAssetbundleLoadList.Find(_instance => _instance == _new);

        if (check == null)   //A - R 20151221
        {
            mAssetbundleLoadList.Add(_new);
        }
    }

    public void CreateMySelf()
    {
        if (mMyselfInstance == null)
        {
            mMyselfInstance = new PlayerInstance();
            mAssetbundleLoadList.Add(mMyselfInstance);
            // The player's root survives scene loads, and it is built only once. The one-argument
            // and slot-only EquipItem overloads need it to exist.
            DontDestroyOnLoad(mMyselfInstance.rootGO);
        }
    }


    public void EquipItem(int dwItem)
    {
        // clothes
        short itemType = TableHelper.GetItemType(dwItem);
        string modelName = TableHelper.GetItemModelName(dwItem);

        if (itemType == 8 || itemType == 32 || itemType == 2)
        {
            if (mMyselfInstance.ChangeModel(modelName))
            {
                AddNewInstance(mMyselfInstance);
            }
        }
        else if (itemType == 4) // glasses
        {
            mMyselfInstance.ChangeGlasses(modelName);
        }
        else if (itemType == 3) // cap
        {
            mMyselfInstance.ChangeCap(modelName);
        }
        else if (itemType == 1)
        {
            mMyselfInstance.ChangeWeapon(modelName);
        }
        else if (itemType == 7)
        {
            mMyselfInstance.ChangeUnderTexture(modelName);
        }
    }

    public void EquipItem(int dwItem, short slot)
    {
        EquipItem(mMyselfInstance, dwItem, slot);
    }


    public void EquipItem(PlayerInstance _instance, int dwItem, short slot)
    {
        short itemType = slot;
        string modelName = string.Empty;

        // An item id of 0 means unequip. Body and under texture fall back to default model names,
        // while the glasses, cap and weapon objects are destroyed.
        if (dwItem != 0)
        {
            modelName = TableHelper.GetItemModelName(dwItem);
        }

        // clothes
        if (itemType == 8 || itemType == 32 || itemType == 2)
        {
            if (dwItem == 0)
            {
                modelName = "Body_0001_00_00";
            }

            if (_instance.ChangeModel(modelName))
            {
                // Unlike AddNewInstance, this adds without checking for an existing entry.
                mAssetbundleLoadList.Add(_instance);
            }
        }
        else if (itemType == 4) // glasses
        {
            if (dwItem == 0)
            {
                GameObject.Destroy(_instance.glassesGO);
            }
            else
            {
                _instance.ChangeGlasses(modelName);
            }
        }
        else if (itemType == 3) // cap
        {
            if (dwItem == 0)
            {
                GameObject.Destroy(_instance.capGO);
            }
            else
            {
                _instance.ChangeCap(modelName);
            }
        }
        else if (itemType == 1)
        {
            if (dwItem == 0)
            {
                GameObject.Destroy(_instance.weaponGO);
            }
            else
            {
                _instance.ChangeWeapon(modelName);
            }
        }
        else if (itemType == 7)
        {
            if (dwItem == 0)
            {
                modelName = "Under_0001_00_00";
            }
            _instance.ChangeUnderTexture(modelName);
        }
    }


    public void EquipItem( PlayerInstance _instance, string szModel, short slot )
    {
        short itemType = slot;
        string modelName = szModel;

        // clothes
        if (itemType == 8 || itemType == 32 || itemType == 2)
        {
            if (_instance.ChangeModel(modelName))
            {
                mAssetbundleLoadList.Add(_instance);
            }
        }
        else if (itemType == 4) // glasses
        {
            _instance.ChangeGlasses(modelName);
        }
        else if (itemType == 3) // cap
        {
            _instance.ChangeCap(modelName);
        }
        else if (itemType == 1)
        {
            _instance.ChangeWeapon(modelName);
        }
        else if (itemType == 7)
        {
            _instance.ChangeUnderTexture(modelName);
        }
    }

    void LateUpdate()
    {
        // Running in LateUpdate steps the loads after every Update of the frame.
        AsyncLoadData();
    }

    private void AsyncLoadData()
    {
        if (mAssetbundleLoadList.Count == 0)
        {
            return;
        }

        foreach (PlayerInstance _instance in mAssetbundleLoadList) // 로딩할 데이터가 있는지 확인하고 해당 결과 데이터를 넘김.
        {
            if (_instance.bCompleted)
            {
                // Returning right after Remove avoids continuing a foreach over a modified list,
                // which throws. So at most one finished instance leaves the queue per frame, and
                // the instances after it wait for the next frame.
                bool result = mAssetbundleLoadList.Remove(_instance);
                return;
            }
            else
            {
                _instance.Update(); // 로딩을 위해 Update 에서 GameObject 메모리에 저장함.
            }
        }
    }
}
