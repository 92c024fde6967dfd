/*
 * Drives a legacy Animation component from controllerState. It waits in LOADING until the idle,
 * walk and run clips all exist, then cross-fades to the clip for the current state every frame.
 * EVENT_MODE plays nothing here.
 */
using UnityEngine;

[RequireComponent(typeof(PMO_CharacterController))]
public class AnimationController : MonoBehaviour
{
    public enum ControllerState
    {
        LOADING = 0 ,
		RUN ,
        IDLE ,
        WALK ,
        EVENT_MODE,
    }

    public Animation target;
    string IdleAnimation = "Gact_Bas_Basic";
    string WalkAnimation = "Gact_Bas_Walk";
    string RunAnimation = "Gact_Bas_Run";

    [HideInInspector]
    public ControllerState controllerState = ControllerState.IDLE;
        
    public ControllerState State
    {
        get { return controllerState; }
        set { controllerState = value; }
    }
    
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so target is filled
    /// there as well as in Start.
    /// </summary>
    void  Reset(){
        Setup();
    }
    
    void Awake () {
	}
    
    void  Setup(){
        if(target == null){
            target= GetComponent<Animation>();
        }
    }
    
    void Start () {    
        Setup();
        controllerState = ControllerState.LOADING;
    }

    void Update ()
    {
        switch( controllerState )
	    {
		case ControllerState.IDLE:
            target.CrossFade( IdleAnimation );
		    break;

		case ControllerState.RUN:
            target.CrossFade( RunAnimation );
            break;

        case ControllerState.WALK:
            target.CrossFade( WalkAnimation );
            break;

        case ControllerState.LOADING:
            if( true == CheckAnimation() )
                controllerState = ControllerState.IDLE;
            break;
	    }
    }

    bool CheckAnimation()
    {
        // The indexer returns null for a missing clip, which tests false.
        if( target[IdleAnimation] &&
            target[RunAnimation] &&
            target[WalkAnimation])
        {
            return true;
        }

        return false;
    }
}
