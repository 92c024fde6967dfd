/*
 * A Clay that, while it still has hit points, spawns a pooled "Fire" effect playing "particle"
 * about every 0.1 seconds, and when a hit brings its hit points to zero, breaks, reports the hit
 * to clayShooting and plays a target sound.
 */
using UnityEngine;

public class ClayBarrel : Clay
{
    private float fParticle = 0;

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (nHp <= 0) return;

        fParticle += Time.deltaTime;
        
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

            clayShooting.ClayHit(_Hit);

            // Prefabs whose name contains "Bubble" get target_Star2; every other barrel gets
            // target_Star1.
            if (objInfo.prefabName.Contains("Bubble"))
                ClaySoundManager.Inst.Play("target_Star2");
            else
                ClaySoundManager.Inst.Play("target_Star1");
        }
    }
}
