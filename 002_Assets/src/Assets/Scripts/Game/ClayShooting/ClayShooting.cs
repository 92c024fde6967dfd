/*
 * Runs a two-lane shooting game. Clays launched through AddLeftClay or AddRightClay go into the
 * shared ShootClay list, and each frame Update points each Aimed reticle at the nearest clay in
 * its lane. FireLeft and FireRight grade hits through GetHit by the distance between reticle and
 * clay, measured against fAimedSize, which ClaySmallAimed shrinks. Hit points, fever gauge and
 * combo score live in ClayState.Inst.gameData and change through the Hp and FeverChance properties
 * and ClayCombo; these clamp values, refresh nuiMain and may end the game or start fever.
 * GameStart, GameStop and GameEndResult switch bGamePlay, which gates firing and the game-over
 * call in Hp, and OnWindow draws a debug panel of table and reward values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClayShooting : MonoBehaviour
{
    public bool bDebugInfo=false;
    /// <summary>
    /// Count of consecutive successful shots; GameStart resets it, and so does any miss outside
    /// fever, through ClayCombo(false).
    /// </summary>
    private int nComboCount = 0;

    /// <summary>
    /// Shown for 0.2 seconds by DamageEffect each time Damage is called.
    /// </summary>
    public GameObject DamageObject;

    public Aimed leftAimed;
    public Aimed rightAimed;
    public float speed = 1.0f;
    /// <summary>
    /// Largest reticle-to-clay distance that still counts as a hit; GetHit splits it into quarters
    /// for grades. Awake forces it to 100, overwriting the inspector value, and ClaySmallAimed
    /// switches it between 30 and 100.
    /// </summary>
    public float fAimedSize = 100.0f;

    /// <summary>
    /// Rest positions of the reticles, captured in Start. After a kill only y is changed, to the
    /// destroyed clay's y, and the reticle is moved there, so it keeps its starting x and z.
    /// </summary>
    public Vector3 leftAimedPos;
    public Vector3 rightAimedPos;


    public ClayCharacter character;

    private ClayShooter clayShooter;
    public ClayBuffMgr clayBuffMgr;
    private ClayBackGround clayBackGround;
    public ClayGameSetting gameSetting;
    /// <summary>
    /// Assigned in Start, so every method that spawns effects relies on Start having run.
    /// </summary>
    private SpawnPool PoolEffect;

    /// <summary>
    /// Clays in flight. AddLeftClay and AddRightClay add to it; kills, ReleaseClay, Clear_ShootClay
    /// and Dynamite remove from it. RefreshTarget and both fire methods read it.
    /// </summary>
    private List<Clay> ShootClay = new List<Clay>();

    /// <summary>
    /// Update sets both flags back to false every frame after refreshing targets.
    /// </summary>
    public bool bLeftRefresh = false;
    public bool bRightRefresh = false;

    /// <summary>
    /// True between GameStart and GameStop. The fire methods ignore input while it is false, and Hp
    /// ends the game only while it is true. Because GameEndResult calls GameStop, later zero-HP
    /// writes do not end the game a second time.
    /// </summary>
    public bool bGamePlay;

    public ClayReward clayReward;

    private NUIMain nuiMain;
    private NUIResult nuiResult;


    /// <summary>
    /// Awake() is called before any Start().
    /// </summary>
    void Awake()
    {
        // Components are looked up here, before any Start runs; gameSetting comes from the table
        // manager singleton.
        fAimedSize = 100.0f;
        nuiMain = GetComponent<NUIMain>();
        nuiResult =GetComponent<NUIResult>();

        clayShooter = GetComponent<ClayShooter>();
        clayBuffMgr = GetComponent<ClayBuffMgr>();
        clayBackGround = GetComponent<ClayBackGround>();

        gameSetting = ClayPP_TableManager.Inst.GetGameSetting();
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        // Saved so the fire methods can put a reticle back at its starting x and z after a kill.
        leftAimedPos = leftAimed.transform.localPosition;
        rightAimedPos = rightAimed.transform.localPosition;

        PoolEffect = PoolManager.Pools["Effect"];
        ClaySoundManager.Inst.Play("Background", 0.5f, true);
    }

    void Update()
    {
        // Retarget both reticles every frame, so each follows the nearest clay in its lane as
        // clays move or are removed.
        RefreshTarget(leftAimed);
        bLeftRefresh = false;
        RefreshTarget(rightAimed);
        bRightRefresh = false;

    }

    void OnWindow(int id)
    {
        GUI.skin.label.fontSize = 15;
        GUI.Box(new Rect(0, 0, 500, 500), string.Empty);

        // The labels pair hitScore entries 0 to 4 with the grade names.
        GUI.Label(new Rect(20, 20, 300, 20), "Miss: " + gameSetting.hitScore[0]);
        GUI.Label(new Rect(20, 40, 300, 20), "Normal: " + gameSetting.hitScore[1]);
        GUI.Label(new Rect(20, 60, 300, 20), "Good: " + gameSetting.hitScore[2]);
        GUI.Label(new Rect(20, 80, 300, 20), "Great: " + gameSetting.hitScore[3]);
        GUI.Label(new Rect(20, 100, 300, 20), "Perfect: " + gameSetting.hitScore[4]);
        GUI.Label(new Rect(20, 120, 300, 20), "fIncreaseSpecialGauge: " + gameSetting.fIncreaseSpecialGauge);
        GUI.Label(new Rect(20, 140, 300, 20), "nMultiCount: " + gameSetting.nMultiCount);
        GUI.Label(new Rect(20, 160, 300, 20), "fMultiply: " + gameSetting.fMultiply);

        GUI.Label(new Rect(20, 190, 300, 20), "rewordIndex : " + Managers.kingdomFestival.game[0].rewordIndex);
        GUI.Label(new Rect(20, 210, 300, 20), "PlayTime Up(sec): " + Managers.kingdomFestival.optType5);
        GUI.Label(new Rect(20, 230, 300, 20), "Combo %Up: " + Managers.kingdomFestival.optType6);
        GUI.Label(new Rect(20, 250, 300, 20), "Perfect bonus Score %Up: " + Managers.kingdomFestival.optType7);
        GUI.Label(new Rect(20, 270, 300, 20), "SpecialTime Up(sec): " + Managers.kingdomFestival.optType8);

        if (GUI.Button(new Rect(20, 290, 150, 30), " Reward +"))
        {
            // Looks up the next reward row and applies it through InitReward only if it exists;
            // the icons and perfect display are refreshed either way.
            _FestivalRewardInfo info = GetComponent<ClayPMMBene>().GetPMMBeneInfo(Managers.kingdomFestival.game[0].rewordIndex + 1);
            if (info != null)
            {
                InitReward(Managers.kingdomFestival.game[0].rewordIndex + 1);
            }

            clayReward.SetRewardIcon();
            clayReward.ActivePerfect(true, false);
        }
        if (GUI.Button(new Rect(170, 290, 150, 30), " Reward -"))
        {
            // Below index 1, the reward index and all four option values are zeroed directly
            // instead of going through InitReward.
            if (Managers.kingdomFestival.game[0].rewordIndex - 1 >= 1)
            {
                InitReward(Managers.kingdomFestival.game[0].rewordIndex - 1);
            }
            else
            {
                Managers.kingdomFestival.game[0].rewordIndex = 0;
                Managers.kingdomFestival.optType5 = 0;
                Managers.kingdomFestival.optType6 = 0;
                Managers.kingdomFestival.optType7 = 0;
                Managers.kingdomFestival.optType8 = 0;
            }


            clayReward.SetRewardIcon();
            clayReward.ActivePerfect(true, false);
        }

        // The combo bonus is optType6 percent of comboScore. Example: comboScore 200 with optType6
        // 15 gives cb about 30 and cs 230; with Score 1000 the total is 1230. The int cast drops
        // any fraction.
        float cb = ClayState.Inst.gameData.comboScore * (Managers.kingdomFestival.optType6 * 0.01f);
        int cs = ClayState.Inst.gameData.comboScore + (int)cb;
        int sum = ClayState.Inst.gameData.Score + cs;

        GUI.Label(new Rect(250, 20, 300, 20), "Combo: " + ClayState.Inst.gameData.comboScore);
        GUI.Label(new Rect(250, 40, 320, 20), "ComboBonus: " + cb);
        GUI.Label(new Rect(250, 60, 320, 20), "ComboSum: " + cs);
        GUI.Label(new Rect(250, 80, 300, 20), "Score: " + ClayState.Inst.gameData.Score);
        GUI.Label(new Rect(250, 100, 320, 20), "Total(Score+ComboSum): " + sum);

        // Reloads the tables and reward data, reapplies the current reward index, refreshes the
        // reward display, then restarts the game.
        if (GUI.Button(new Rect(330, 120, 150, 100), "LoadXml5"))
        {
            ClayPP_TableManager.Inst.ReloadAll_Debug();
            GetComponent<ClayPMMBene>().ReLoad(GetComponent<ClayPMMBene>().txt_PMMBeneTable);
            InitReward(Managers.kingdomFestival.game[0].rewordIndex);
            clayReward.SetRewardIcon();
            clayReward.ActivePerfect(true, false);

            GetComponent<ClayGame>().GameReStart();
        }

        if (GUI.Button(new Rect(330, 270, 150, 100), "Damage 1"))
        {
            Damage(1);
        }
        GUI.color = Color.white;
    }

    /// <summary>
    /// Clears the four option values, then copies each non-zero option of the reward row into the
    /// optType slot matching its type. If two options share a type, the last non-zero one wins. The
    /// stored index is the row's wIndex, and a missing row leaves everything unchanged.
    /// </summary>
    public void InitReward(int index)
    {

        _FestivalRewardInfo info = GetComponent<ClayPMMBene>().GetPMMBeneInfo(index);
        if (info != null)
        {
            Managers.kingdomFestival.game[0].rewordIndex = info.wIndex;
            Managers.kingdomFestival.optType5 = 0;
            Managers.kingdomFestival.optType6 = 0;
            Managers.kingdomFestival.optType7 = 0;
            Managers.kingdomFestival.optType8 = 0;
            foreach (_FestivalReward reward in info.lstOptions)
            {
                if (reward.byOptVal == 0) continue;
                if (reward.byOpttyp == (int)_EVEFESTIVALSUPTYPE.EVEFPLAYUP)
                    Managers.kingdomFestival.optType5 = reward.byOptVal;
                if (reward.byOpttyp == (int)_EVEFESTIVALSUPTYPE.EVEFCOMBOPERCUP)
                    Managers.kingdomFestival.optType6 = reward.byOptVal;
                if (reward.byOpttyp == (int)_EVEFESTIVALSUPTYPE.EVEFPERFECTREWARDUP)
                    Managers.kingdomFestival.optType7 = reward.byOptVal;
                if (reward.byOpttyp == (int)_EVEFESTIVALSUPTYPE.EVEFSPECIALTIMEUP)
                    Managers.kingdomFestival.optType8 = reward.byOptVal;
            }
        }
    }
    /***
	 * Called Button
	 */
    public void GameStart()
    {
        // Resets play state and combo count, then starts stage 0 with a random background texture.
        bGamePlay = true;
        nComboCount = 0;
        clayShooter.StartStage(0);
        clayBackGround.SetRandTex();

        // Background music is started only when it is not already playing.
        if (!ClaySoundManager.Inst.IsPlay("Background"))
            ClaySoundManager.Inst.Play("Background", 0.5f, true);

        clayReward.ActivePerfect(true, false);
    }
    public void GameStop()
    {
        // Play is cleared first, so fire input is ignored from here on. Fever is stopped only when
        // it is active; pigeons, both targets and buffs are then cleared, while ShootClay is left
        // as it is.
        bGamePlay = false;

        if (clayShooter.IsFever())
            clayShooter.StopFever();

        clayShooter.StopPigeon();

        leftAimed.target = null;
        rightAimed.target = null;

        clayBuffMgr.ClearBuff();
    }

    /***
	 * Called Button
	 */
    public void GameEndResult(bool bStageClear)
    {
        GameStop();

        // A clear shows the result panel directly. A failure first shows the "over" text and plays
        // the game-over sound, then shows the panel with extra arguments. The IsShow checks keep
        // the panel from being shown twice.
        nuiResult.bStageClear = bStageClear;

        if (bStageClear)
        {
            if (!nuiResult.IsShow())
                nuiResult.Show(true);
        }
        else
        {
            nuiMain.GameText(true, "over", 1f);
            ClaySoundManager.Inst.Play("GameOver");
            if (!nuiResult.IsShow())
                nuiResult.Show(true, 0f, 1f);
        }
    }

    public int GetShootClayCount()
    {
        return ShootClay.Count;
    }

    public void Clear_ShootClay()
    {
        // Each clay is hidden before the list is emptied, so no clay stays visible after it stops
        // being tracked.
        foreach (Clay clay in ShootClay)
        {
            clay.HideClay();
        }

        ShootClay.Clear();
    }

    public void AddLeftClay(Clay _clay)
    {
        // An already enabled clay is treated as in flight and ignored, which keeps duplicates out
        // of ShootClay.
        if (_clay.enabled) return;

        _clay.enabled = true;
        _clay.Shoot(_ClayShooter.LEFT_SHOOTER, this);

        ShootClay.Add(_clay);

        // A target is picked at once only when the reticle has none; otherwise Update retargets it
        // next frame.
        if (leftAimed.target == null)
            RefreshTarget(leftAimed);

        // Duck prefabs launched from the left are turned 180 degrees about y; AddRightClay has no
        // such step.
        if (_clay.objInfo.prefabName == "Duck")
            _clay.transform.localRotation = Quaternion.Euler(0, 180, 0);
    }

    public void AddRightClay(Clay _clay)
    {
        if (_clay.enabled) return;

        _clay.enabled = true;
        _clay.Shoot(_ClayShooter.RIGHT_SHOOTER, this);

        ShootClay.Add(_clay);

        if (rightAimed.target == null)
            RefreshTarget(rightAimed);
    }

    /// <summary>
    /// Spreads the sound, arrow effect, reticle effect and character animation over successive
    /// frames, one step per yield.
    /// </summary>
    IEnumerator FireLeftEffect()
    {
        ClaySoundManager.Inst.Play("ShutArrow");
        yield return null;

        Transform t = null;
        t = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], new Vector3(-227, 52, -50), Quaternion.Euler(0, 180, 0));
        tk2dSpriteAnimator ani = t.GetComponent<tk2dSpriteAnimator>();
        ani.Play("ArrowFx");
        yield return null;

        leftAimed.FireEffect();
        yield return null;

        if (character != null)
            character.PlayLeftShoot();
    }

    public void FireLeft(GameObject obj)
    {
        if (!bGamePlay) return;

        Coroutine coroutine = StartCoroutine(FireLeftEffect());

        bool bHit = false;

        // The locked target is graded by horizontal distance only, while other clays in the lane
        // are graded by full 3D distance.
        Clay _clay = leftAimed.target;
        float length = 101.0f;
        eHit hit = eHit.Miss;

        if (_clay != null)
        {
            length = Mathf.Abs(leftAimed.transform.localPosition.x - _clay.tf.localPosition.x);

            hit = GetHit(length);
            if (hit != eHit.Miss)
            {
                bHit = true;
                _clay.Hit(hit);

                // On a kill the clay leaves the list and the target is cleared, so the loop below
                // never sees it again.
                if (_clay.nHp == 0)
                {
                    ShootClay.Remove(_clay);
                    leftAimed.target = null;

                    leftAimedPos.y = _clay.transform.localPosition.y;
                    leftAimed.transform.localPosition = leftAimedPos;


                }
            }
        }
        else
        {
            // With no locked target the shot counts as a miss: bHit is always false here, so the
            // combo breaks unless fever is active, and the loop over other clays is skipped.
            if (!bHit)
                if (!IsFever())
                    ClayCombo(false);

            return;
        }

        // The list is walked backward so that RemoveAt(i) does not shift entries still to be
        // visited.
        int nCount = ShootClay.Count - 1;
       
        for (int i = nCount; i >= 0; --i)
        {
            _clay = ShootClay[i];
            // Skips the locked target, which was already graded, and clays belonging to the other
            // reticle.
            if (_clay == leftAimed.target) continue;
            if (_clay.targetAimed != leftAimed) continue;

            // Every other clay in this lane within fAimedSize is also hit, so one shot can damage
            // several clays. Example: reticle at (0,0,0) and clay at (30,40,0) give distance 50,
            // which with fAimedSize 100 grades Great.
            length = Vector3.Distance(_clay.transform.localPosition, leftAimed.transform.localPosition);
            length = Mathf.Abs(length);
            hit = GetHit(length);


            if (hit != eHit.Miss)
            {
                bHit = true;
                _clay.Hit(hit);

                if (_clay.nHp == 0)
                {
                    ShootClay.RemoveAt(i);
                }
            }
        }

        // The combo breaks only when no clay at all was hit.
        if (!bHit)
            if (!IsFever())
                ClayCombo(false);

    }

    IEnumerator FireRightEffect()
    {
        ClaySoundManager.Inst.Play("ShutArrow");
        yield return null;

        Transform t = null;
        t = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], new Vector3(227, 52, -350), Quaternion.Euler(0, 0, 0));
        tk2dSpriteAnimator ani = t.GetComponent<tk2dSpriteAnimator>();
        ani.Play("ArrowFx");
        yield return null;

        rightAimed.FireEffect();
        yield return null;

        if (character != null)
            character.PlayRightShoot();
    }

    /// <summary>
    /// Mirrors FireLeft for the right reticle. The arrow effect differs in spawn position and
    /// rotation, and there is no Duck rotation step.
    /// </summary>
    public void FireRight(GameObject obj)
    {
        if (!bGamePlay) return;

        Coroutine coroutine = StartCoroutine(FireRightEffect());

        bool bHit = false;

        Clay _clay = rightAimed.target;

        float length = 101.0f;
        eHit hit = eHit.Miss;

        if (_clay != null)
        {
            length = Mathf.Abs(rightAimed.transform.localPosition.x - _clay.tf.localPosition.x);

            hit = GetHit(length);
            if (hit != eHit.Miss)
            {
                bHit = true;
                _clay.Hit(hit);

                if (_clay.nHp == 0)
                {
                    bool bRemove = ShootClay.Remove(_clay);
                    rightAimed.target = null;

                    rightAimedPos.y = _clay.transform.localPosition.y;

                    rightAimed.transform.localPosition = rightAimedPos;


                }

            }
        }
        else
        {
            if (!bHit)
                if (!IsFever())
                    ClayCombo(false);

            return;
        }

        int nCount = ShootClay.Count - 1;

        for (int i = nCount; i >= 0; --i)
        {
            _clay = ShootClay[i];
            if (_clay == rightAimed.target) continue;
            if (_clay.targetAimed != rightAimed) continue;

            length = Vector3.Distance(_clay.transform.localPosition, rightAimed.transform.localPosition);
            length = Mathf.Abs(length);
            hit = GetHit(length);

            if (hit != eHit.Miss)
            {
                bHit = true;
                _clay.Hit(hit);

                if (_clay.nHp == 0)
                {
                    ShootClay.RemoveAt(i);
                }
            }
        }

        if (!bHit)
            if (!IsFever())
                ClayCombo(false);


    }
    public void Dynamite()
    {
        // Does nothing without a charge. Otherwise it spends one charge, plays the effect, calls
        // Dynamite on each clay in flight, then empties the list and both targets.
        if (ClayState.Inst.gameData.dynamiteCount <= 0) return;

        ClayState.Inst.gameData.dynamiteCount--;

        Transform t = null;
        t = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], new Vector3(0, 0, -60), Quaternion.identity);
        EffectDeSpawn es = t.GetComponent<EffectDeSpawn>();
        es.Effect_Dynamite();

        foreach (Clay clay in ShootClay)
        {
            clay.Dynamite();
        }

        // The list is cleared after the loop, so it is not changed while being iterated. Both
        // targets are nulled so the reticles do not point at cleared clays.
        ShootClay.Clear();
        leftAimed.target = null;
        rightAimed.target = null;
    }

    public void RefreshTarget(Aimed _Aimed)
    {
        // Picks the clay in this reticle's lane with the smallest horizontal distance. The
        // starting bound of 1000 means clays 1000 or more apart horizontally are never picked.
        // Example: horizontal distances 120 and 40 select the clay at 40.
        float min = 1000.0f;
        Clay targetClay = null;
        float length = 1000.0f;

        int nCount = ShootClay.Count - 1;
        for (int i = nCount; i >= 0; --i)
        {
            Clay clay = ShootClay[i];

            if (_Aimed == clay.targetAimed)
            {
                // Clays whose GetCrossPointY value is -400 or lower are skipped entirely.
                if (_Aimed.GetCrossPointY(clay) > -400)
                {
                    length = Mathf.Abs(_Aimed.transform.localPosition.x - clay.tf.localPosition.x);
                }
                else { continue; }

                // The strict comparison keeps the first clay found on a tie; since the loop runs
                // backward, that is the later-added clay. Clays whose own y is -400 or lower are
                // also passed over.
                if (min > length)
                    if (clay.tf.localPosition.y > -400)
                    {
                        min = length;
                        targetClay = clay;
                    }

            }
        }

        if (targetClay != null)
        {
            // Assignment goes through SetTarget, while the no-candidate case writes target
            // directly.
            _Aimed.SetTarget(targetClay);
        }
        else
        {
            _Aimed.target = null;
        }

    }

    public void ReleaseClay(Clay _releaseClay)
    {
        // Stops tracking a clay without hiding it; removing a clay that is not in the list just
        // returns false.
        bool bRemove = ShootClay.Remove(_releaseClay);

    }

    IEnumerator DamageEffect()
    {
        DamageObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        DamageObject.SetActive(false);
    }




    /// <summary>
    /// Adds the chance.
    /// </summary>
    public void AddChance()
    {
        // Goes through FeverChance so clamping and fever start apply. Example: a gauge of 95 plus
        // fIncreaseSpecialGauge 10 stores 100 and starts fever.
        FeverChance += gameSetting.fIncreaseSpecialGauge;
    }

    public float FeverChance
    {
        get
        {
            return ClayState.Inst.gameData.feverChance;
        }
        set
        {
            // While fever runs, every write is ignored, so the gauge cannot change or start fever
            // again.
            if (!clayShooter.IsFever())
            {
                ClayState.Inst.gameData.feverChance = value;

                // Values below 0 store 0, and values of 100 or more store 100 and start fever. The
                // UI is refreshed on every write made outside fever.
                if (value < 0)
                    ClayState.Inst.gameData.feverChance = 0;

                if (value >= 100)
                {
                    ClayState.Inst.gameData.feverChance = 100;
                    clayShooter.StartFever();
                }

                nuiMain.FeverUp();

            }
        }
    }

    public void Damage(int damage)
    {
        // Subtracts through Hp so clamping and game over apply. A negative damage would heal,
        // capped at maxHp.
        Hp -= damage;

        Coroutine coroutine = StartCoroutine(DamageEffect());
        ClaySoundManager.Inst.Play("Damage");
    }

    public int Hp
    {
        get
        {
            return ClayState.Inst.gameData.hp;
        }
        set
        {
            // Stores the value, then clamps it to 0 or to maxHp. Example: hp 3 followed by
            // Damage(5) stores 0 and, if play is on, calls GameEndResult(false).
            ClayState.Inst.gameData.hp = value;
            if (value <= 0)
            {
                ClayState.Inst.gameData.hp = 0;

                if (bGamePlay)
                    GameEndResult(false);
            }

            if (value >= ClayState.Inst.gameData.maxHp)
            {
                ClayState.Inst.gameData.hp = ClayState.Inst.gameData.maxHp;

            }

            nuiMain.UpdateHp();
        }
    }

    public void ClayCombo(bool bCombo)
    {
        // A bonus starts once the count reaches nMultiCount. With nMultiCount 5 and fMultiply 1.5,
        // the fifth hit activates reward effect 2 and adds (int)7.5 = 7, and the sixth adds 9.
        // Counts below nMultiCount add nothing.
        if (bCombo)
        {
            nComboCount++;
            nuiMain.SetCombo(nComboCount);

            if (nComboCount == gameSetting.nMultiCount)
            {
                clayReward.ActiveRewardEffect(2);
                ClayState.Inst.gameData.comboScore += (int)(nComboCount * gameSetting.fMultiply);
            }
            else if (nComboCount > gameSetting.nMultiCount)
            {
                ClayState.Inst.gameData.comboScore += (int)(nComboCount * gameSetting.fMultiply);
            }
        }
        else
        {
            // A miss always deactivates reward effect 2, but it resets the count and updates the
            // UI only when a combo was running.
            clayReward.DeActiveRewardEffect(2);
            if (nComboCount != 0)
            {
                nComboCount = 0;
                nuiMain.SetCombo(nComboCount);
            }
        }
    }

    public void ClayHit(eHit _hit)
    {
    }

    public eHit GetHit(float _length)
    {
        // Grades by fractions of fAimedSize. With 100, a distance up to 25 is Perfect, up to 50
        // Great, up to 75 Good, up to 100 Normal, and anything farther a Miss.
        eHit hit = eHit.Miss;

        // While the small-aim buff is active, a hit within fAimedSize earns only Normal, never a
        // higher grade.
        if (clayBuffMgr.smallAimed.IsActive())
        {
            if (_length <= fAimedSize)  // 사이즈가 수정될수 있으니 fAimedSize
            {
                hit = eHit.Normal;
            }
            else
                hit = eHit.Miss;

            return hit;
        }

        if (_length <= fAimedSize * 0.25f)
        {
            hit = eHit.Perfect;
        }
        else if (_length <= fAimedSize * 0.5f)
        {
            hit = eHit.Great;
        }
        else if (_length <= fAimedSize * 0.75f)
        {
            hit = eHit.Good;
        }
        else if (_length <= fAimedSize)  // 사이즈가 수정될수 있으니 fAimedSize
        {
            hit = eHit.Normal;
        }

        else
            hit = eHit.Miss;

        return hit;
    }

    public bool IsFever()
    {
        return clayShooter.IsFever();
    }

    public void ClaySmallAimed(bool bStart)
    {
        // Shrinks the hit radius to 30 and the reticle scale to 0.55, or restores 100 and 1. Both
        // reticles always change together.
        if (bStart)
        {
            fAimedSize = 30.0f;
            leftAimed.SetAimedScale(0.55f);
            rightAimed.SetAimedScale(0.55f);
        }
        else
        {
            fAimedSize = 100.0f;
            leftAimed.SetAimedScale(1);
            rightAimed.SetAimedScale(1);
        }
    }

    public void ChangeTarget(bool Start)
    {
        // On start, spawns two effects, each sent toward the other reticle's world position, and
        // tints both reticles red. On stop it only restores white.
        if (Start)
        {
            Transform t = null;
            t = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], leftAimed.transform.localPosition + new Vector3(0, 0, -10), Quaternion.identity);
            EffectDeSpawn es = t.GetComponent<EffectDeSpawn>();
            es.Effect_MoveTarget(rightAimed.transform.position);
            t = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], rightAimed.transform.localPosition + new Vector3(0, 0, -10), Quaternion.identity);
            es = t.GetComponent<EffectDeSpawn>();
            es.Effect_MoveTarget(leftAimed.transform.position);
       
            leftAimed.SetColor(Color.red);
            rightAimed.SetColor(Color.red);
        }
        else
        {
            leftAimed.SetColor(Color.white);
            rightAimed.SetColor(Color.white);
        }
    }

    public bool AddBuff(eBuff _buff, GameObject targetObj)
    {
        // Forwards to the buff manager and passes its result back to the caller, as ClayCure does.
        return clayBuffMgr.AddBuff(_buff, targetObj);
    }
}
