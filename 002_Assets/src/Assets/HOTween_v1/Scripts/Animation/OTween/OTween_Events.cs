/*
 * Plain serializable data holders that describe timed events on animation tracks and have no
 * behaviour of their own. TR_Base carries the frame range and track identity shared by every event
 * kind. The FX, sound, hide/unhide, shader and managed-FX classes extend it with their own
 * settings, and TR_FOOTFX, TR_MISSILE and TR_HIT build further on the managed-FX fields. TR_Key is
 * a separate ScriptableObject that points at one such event through a TR_Base reference and keeps
 * its own frame range and a play flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TR_Base : ScriptableObject
{
    public int startFrame;
    public int numFrames;
    public int numTrack;
    public string trackName;     // 트랙이름 
}

public class TR_Key : ScriptableObject
{
    public int startFrame;     // 시작 
    public int endFrame;       // 끝 
    public int numFrames;      // frame 수 

    public int numTrack;       // int to enum   
    /// <summary>
    /// Typed as the base class, so a key can reference any of the event subclasses declared below.
    /// </summary>
    public TR_Base evn;
    public bool play;          // 이벤트가 발생 했냐 
}

public class TR_FX : TR_Base
{
    public GameObject Fx;
    public GameObject FxChild;
    public string SlotName;
    public bool bFollow;
    public Vector3 Position;
    public Vector3 Rotation;
    public Vector3 Scale;
}

public class TR_SND : TR_Base
{
    public enum SOUND_TYPE
    {
        NORMAL_SND = 0,
        FOOT_SND = 1
    };
    public AudioClip audioClip;
    public string folder;
    public string clipName;
    /// <summary>
    /// Stored as a plain int; the SOUND_TYPE values above are 0 and 1.
    /// </summary>
    public int sndType;
    public Entity ownerEntity;
}

public class TR_FXHideUnHide : TR_Base
{
    public string ParentSlot;
    public bool isHideFx;
    public Transform parentSlotGO;
}

public class TR_SHADER : TR_Base
{
    public Shader shader;
    public string folder;
    public string shaderName;
}

public class TR_FXManaged : TR_Base
{  
    public GameObject Fx;

    public string folder;
    public string fxName;
    public string Parent;

    public float CamDist;   
    public float PlayTime;

    public Vector3 Pos;
    public Vector3 Offset;
    public Vector3 Rotation;    // 그냥 회전 

    public int CameraShakePram;

    public float  fFxScale;
    public bool bFollowScale;
    public bool UseWorldPosition;
    public bool UseLocal;
    public bool UseTargetPos;
    public bool UseTargetOriPos; //종심 이펙트

	public bool DiscardFx;
	
    public Entity OwnerEntity;

}

public class TR_FOOTFX : TR_FXManaged
{
    // mati 머티 타입 
    public int CellProp;
}

/// <summary>
/// Inherits every managed-FX field and adds a target offset, a speed and a separate hit effect
/// identified by folder and name.
/// </summary>
public class TR_MISSILE : TR_FXManaged
{
    public Vector3 TargetOffset;
    public bool UseTargetLocal;
    public float Speed;
    // FX
    public GameObject Hit_Fx;
    public string Hit_folder;
    public string Hit_fxName;

    public float FireHitDist;
    public float RotateSpeed;
}

public class TR_HIT : TR_FXManaged
{
    public GameObject CriticalFX;
    public string CriticalFolder;
    public string CriticalFxName;
}
