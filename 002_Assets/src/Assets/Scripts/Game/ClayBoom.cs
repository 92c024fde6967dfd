/*
 * A bomb Clay that sets its buff type to BOMB before base initialization. On every hit, not only
 * the fatal one, it spawns two pooled effects, and it breaks and plays the bomb sound once its hit
 * points reach zero.
 */
using UnityEngine;

public class ClayBoom : Clay
{
    protected override void Init()
    {
        buffType = eBuff.BOMB;

        base.Init();
    }
    public override void Hit(eHit _Hit)
    {
        base.Hit(_Hit);
        Transform t = null;
        t = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], tf.position, Quaternion.identity);
        EffectDeSpawn es = t.GetComponent<EffectDeSpawn>();
        es.Play("Bomb");

        t = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], tf.position + new Vector3(0, 0, -1), Quaternion.identity);
        es = t.GetComponent<EffectDeSpawn>();
        es.PlayEffect(eClayType.Boom);
			
        if (nHp == 0)
        {
            Broken();

            ClaySoundManager.Inst.Play("Bomb", false);
        }

    }
}
