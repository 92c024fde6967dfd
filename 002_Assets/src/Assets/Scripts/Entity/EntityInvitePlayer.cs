/*
 * Builds an invited player from an invite packet: it copies cap, glasses and invite number, queues
 * five repeat animations, marks loading as started and runs the base invite build. It then
 * attaches an InvitePlayer component that points back to this entity, sets the speed to 5, makes
 * sure a MouseRClickFx exists with its offsets, and takes the GameHouse camera when in that state.
 * MoveTick refreshes the InvitePlayer label while the player moves by keyboard or by a held mouse
 * button.
 */
using UnityEngine;

public class EntityInvitePlayer : EntityMyself 
{
    public InvitePlayer invitePlayer;
    public int cap;
    public int glasses;

    public bool InviteCharBuild(InviteDaughterFeature pck)
    {
        cap = pck.cap;
        glasses = pck.glasses;
        m_nInviteNum = pck.byInviteNum;

        AddAniRepeat(pck.byAniRepeat1);
        AddAniRepeat(pck.byAniRepeat2);
        AddAniRepeat(pck.byAniRepeat3);
        AddAniRepeat(pck.byAniRepeat4);
        AddAniRepeat(pck.byAniRepeat5);

        m_strAccount = pck.strAccount;
        mLoadState = PlayerLoadState.StartLoad;

        // gen and entityGO are read only after this base call.
        base.InviteCharBuild(pck);
        invitePlayer = gen.gameObject.AddComponent<InvitePlayer>();
        invitePlayer.entity = this;

        m_fSpeed = 5.0f;

        mouseFx = entityGO.GetComponent<MouseRClickFx>();

        if (mouseFx == null)
        {
            mouseFx = entityGO.AddComponent<MouseRClickFx>();
        }

        mouseFx.ClickFxoffset = new Vector3(0, 0.15f, 0);
        mouseFx.MoveFxoffset = new Vector3(0, 0.3f, 0);

        if (Managers.Procedure.CurrentState.name == "GameHouse")
        {
            commonCamera = GameHouse.Inst.GetCamera();
        }

        return true;
    }

    public override void Tick()
    {
        base.Tick();
    }

	public override void MoveTick()
	{
		base.MoveTick();

        // The label is refreshed only during keyboard or mouse-press movement, not on every
        // physics tick.
        if (controllerState == ControllerState.KeyBoardMove || controllerState == ControllerState.mousePressMove)
        {
            invitePlayer.updatelabel();
        }
	}
}
