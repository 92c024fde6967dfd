/*
 * A Clay that emits the same timed fire-particle effect as the barrel while it is alive. When a
 * hit drops its hit points to zero it breaks, asks clayShooting to add a CURE buff tied to this
 * object, and plays the cure sound.
 */
using UnityEngine;


public class ClayCure : Clay
{
    private float fParticle = 0;

    public override void Update()
    {
        base.Update();

        if (nHp <= 0) return;

        fParticle += Time.deltaTime;

        // The timer is reset to zero rather than reduced by 0.1, so leftover time is dropped and
        // the spawn rate follows frame time.
        if (fParticle > 0.1f)
        {
            fParticle = 0;

            Transform t = null;
            t = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position + new Vector3(0, 0, -10), Quaternion.Euler(0, 180, 0));
            tk2dSpriteAnimator ani = t.GetComponent<tk2dSpriteAnimator>();
            ani.Play("particle");
        }

    }

    public override void Hit(eHit _Hit)
    {
        base.Hit(_Hit);

        if (nHp == 0)
        {
            Broken();

            bool bRet = clayShooting.AddBuff(eBuff.CURE, gameObject);
            ClaySoundManager.Inst.Play("target_Cure");
        }
    }
}
