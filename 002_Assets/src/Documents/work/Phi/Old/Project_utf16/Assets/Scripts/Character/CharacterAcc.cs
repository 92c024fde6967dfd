/*
 * Attaches an accessory prefab under a character's face or hair slot, picked from the numeric
 * third field of the accessory name. The old accessory mesh in that slot is removed first. The new
 * prefab comes from Resources, and its placement comes from a binary asset of the same name read
 * by GetAccProperty.
 */
using UnityEngine;
using System.IO;

public class CharacterAcc
{
    public static string   szAccFullPath = "Data/Item/Accessory";
    public static string szAccDataFullPath = "Assets/Resources/Common/GameData/Acc";

    public class AccProperty
    {
        public Vector3  vPosOffset;
        public Vector3  vRotOffset;
    };

    public static void ChangeAcc( GameObject go, string szAccName )
    {
        // Example: a third underscore-separated field of "1005" picks the face slot, and "0012"
        // parses to 12 and picks hair. A name with fewer than three fields throws, and a
        // non-numeric third field changes nothing.
        string[] szAccList = szAccName.Split('_');
        int     id;
        if( int.TryParse( szAccList[2], out id ) )
        {
            if( id >= 1000 ) // Accessory_Face.
            {
                ChangeAcc( go, "ACC_Slot_Face", szAccName );
            }
            else
            {
                ChangeAcc( go, "ACC_Slot_Hair", szAccName );

            }
        }
    }

    private static void ChangeAcc( GameObject go, string szSlot, string szAccName )
    {
        Transform slot = go.FindTransform( szSlot );
        if( slot )
        {
            MeshRenderer acc = slot.GetComponentInChildren<MeshRenderer>();
            if( acc )
            {
                // Only the first MeshRenderer found under the slot is removed, and it goes at once
                // rather than at frame end.
                GameObject.DestroyImmediate( acc.gameObject );
            }
            AccProperty property = GetAccProperty( szAccName );
            Object com = Resources.Load( szAccFullPath + "/" + szAccName );
            if( com )
            {
                GameObject go_Acc = Object.Instantiate( com ) as GameObject;
                go_Acc.transform.parent = slot;
                go_Acc.transform.position = slot.position;
                // The world values copied from the slot are then overridden by local offsets, so
                // the final placement is the offset relative to the slot.
                go_Acc.transform.localPosition = property.vPosOffset;
                go_Acc.transform.eulerAngles = slot.eulerAngles;
                go_Acc.transform.localEulerAngles = property.vRotOffset;
            }
        }
    }

    public static AccProperty GetAccProperty( string szAccName)
    {
        string szAssetPath = "Common/GameData/Acc";
        // The asset holds six little-endian floats: position x, y, z, then rotation x, y, z in
        // degrees. When the asset is missing, both offsets are zero.
        TextAsset ta = Resources.Load(string.Format("{0}/{1}",szAssetPath, szAccName)) as TextAsset;
        AccProperty ap = new AccProperty();

        if (ta)
        {
            BinaryReader br = new BinaryReader(new MemoryStream(ta.bytes));
            ap.vPosOffset   = ReadVector3(br);
            ap.vRotOffset   = ReadVector3(br);
            br.Close();
        }
        else
        {
            ap.vPosOffset = Vector3.zero;
            ap.vRotOffset = Vector3.zero;
        }
        return ap;
    }

    private static Vector3   ReadVector3( BinaryReader br )
    {
        return new Vector3( br.ReadSingle(), br.ReadSingle(), br.ReadSingle() );
    }
}
