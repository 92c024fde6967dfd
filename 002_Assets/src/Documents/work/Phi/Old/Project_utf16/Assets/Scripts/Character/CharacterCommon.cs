/*
 * Shared character constants and raycast helpers. It holds layer numbers with their bit masks and
 * animation clip names. Its functions find where a ray hits, the ground height under an x/z
 * position, and whether a movement is small enough to count as arrived. Each helper reports a miss
 * as Vector3.zero or 0, so a caller cannot tell a miss from a hit at the origin or at height 0.
 */
using UnityEngine;

public class CharacterCommon
{
    public static int CharCoverObjHide = 8;
    public static int PXCX = 11;
    public static int PXCO = 12;
    public static int POCX = 13;
    public static int POCO = 14;
    public static int INVITEFRIEND = 15;
    public static int CharacterLayer = 29;

    /// <summary>
    /// Each mask sets the single bit of its layer; for example, PXCO is 12, giving 1 &lt;&lt; 12 =
    /// 4096.
    /// </summary>
    public static LayerMask CharCoverObjHideMask    = (LayerMask)( 1 << CharCoverObjHide );
    public static LayerMask PXCXMask                = (LayerMask)(1 << PXCX);
    public static LayerMask PXCOMask                = (LayerMask)(1 << PXCO);
    public static LayerMask POCXMask                = (LayerMask)(1 << POCX);
    public static LayerMask POCOMask                = (LayerMask)(1 << POCO);

    public static int[] PickingExceptLayer = new int[]{ PXCO, PXCX };
    public static int[] CameraExceptLayer = new int[] { POCX, PXCX };

    public static string CameraTestTag = "Camera Test";
    /// <summary>
    /// -1 has every bit set, so used as a mask it selects all layers.
    /// </summary>
    public static int WalkableMask = -1;

    public static string szPlayerWalkAnimation = "Gact_Bas_Walk";
    public static string szPlayerIdleAnimation = "Gact_Bas_Basic";
    public static string szPlayerIdleAnimationDress = "Gact_Bas_Basic_Dress";
    public static string szPlayerRunAnimation = "Gact_Bas_Run";
    public static string szPlayerRunAnimationDress = "Gact_Bas_Run_Dress";
    public static string szPlayerRunAnimationNoWeapon = "Gact_Bas_Run_NoWeapon";
    public static string szPlayerBadAnimation = "Gact_Con_Rebellion";
    public static string szPlayerSickAnimation = "Gact_Con_Bad";
    public static string szPlayerLoveAnimation = "Gact_Con_Smile";
    public static string szPlayerStressAnimation1 = "Gact_Con_Stress";
    public static string szPlayerStressAnimation2 = "Gact_Con_PokerFace";
    public static string szPlayerStressAnimation2Dress = "Gact_Con_PokerFace_Dress";
    public static AnimationClip idleClip;

    public static string szRotateLeft01 = "Gact_Bas_Rotate_Left01";
    public static string szRotateLeft02 = "Gact_Bas_Rotate_Left02";
    public static string szRotateLeft03 = "Gact_Bas_Rotate_Left03";
    public static string szRotateRight01 = "Gact_Bas_Rotate_Right01";
    public static string szRotateRight02 = "Gact_Bas_Rotate_Right02";
    public static string szRotateRight03 = "Gact_Bas_Rotate_Right03";



    public static Vector3 PickingPos(Ray ray, LayerMask layerMask )
    {
        RaycastHit hit;
        if( Physics.Raycast( ray, out hit, float.PositiveInfinity, layerMask ) )
        {
            // Unity normalizes a Ray's direction, so origin plus direction times hit distance is
            // the hit point.
            return ray.origin + ray.direction * hit.distance;
        }
        return Vector3.zero;
    }

    public static Vector3 PickingPos(Ray ray, LayerMask layerMask, int[] exceptLayer)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask ))
        {
            // Only the nearest hit is checked. If it lies on an excluded layer, the result is
            // Vector3.zero rather than a hit further along the ray.
            foreach( int except in exceptLayer )
            {
                if( hit.transform.gameObject.layer == except )
                {
                    return Vector3.zero;
                }
            }
            return ray.origin + ray.direction * hit.distance;
        }
        return Vector3.zero;
    }

    public static float GetHeight( float x, float y )
    {
        // The y parameter is used as world z. The ray starts at height 1000 and points down, so
        // surfaces above 1000 are not found.
        Ray ray = new Ray( new Vector3(x, 1000, y), Vector3.down );

        RaycastHit hit;
        // Only the POCO and POCX layers count as ground here, while GetHeightAll accepts every
        // layer except PXCX.
        if( Physics.Raycast( ray, out hit, float.PositiveInfinity, POCOMask | POCXMask) )
        {
            Vector3 clone;
            clone = new Vector3();
            clone = ray.origin + ray.direction * hit.distance;
            return clone.y;
        }
        return 0f;
    }

    public static float GetHeightAll( float x, float y )
    {
        Ray ray = new Ray( new Vector3(x, 1000, y), Vector3.down );

        RaycastHit hit;
        if( Physics.Raycast( ray, out hit, float.PositiveInfinity, ~PXCXMask ) )
        {
            Vector3 clone;
            clone = new Vector3();
            clone = ray.origin + ray.direction * hit.distance;
            return clone.y;
        }
        return 0f;
    }

    static public bool IsArrived( Vector3 movement, float epsilon )
    {
        // Only x and z are tested, with strict bounds. For example, movement (0.05, 3, -0.02) with
        // epsilon 0.1 counts as arrived despite its y of 3.
        if( -epsilon < movement.x && movement.x < epsilon && -epsilon < movement.z && movement.z < epsilon )
        {
            return true;
        }
        return false;
    }
}
