/*
 * Runs a timed hatch animation for the egg-slot pet on the pet panel. SetData picks the egg and
 * pet icons, then StartEffect hides every effect sprite, shows the family's total score and starts
 * a 2.5-second countdown. During the countdown, Update drains the score label toward zero while
 * moving the same share, divided by 100, into the egg pet's exp. Delayed Invoke calls then play
 * the sprite tweeners at 2.5 s and a success sound at 4.8 s. At 8 s, EndEffect hides and rewinds
 * the sprites and returns the panel to its selection state.
 */
using UnityEngine;

public class NGPetHatching : MonoBehaviour
{
    private int nEggLevel = 5;
    public UISprite uiSpriteFXFade;
    public UISprite uiSpriteSuccess;
    public UISprite uiSpriteEffectHatch;
    public UISprite uiSpriteEffectHatchTemp;
    public UISprite uiSpriteFXFeed;
    public UILabel uiLabelDelta;

    private int nDeltaCount = 1;
    /// <summary>
    /// Length in seconds of the score-to-exp drain; it is also the delay before the sprites appear,
    /// so the drain ends just as they show.
    /// </summary>
    private const float EXP_DELTA_TIME = 2.5f;

    private NGPet ngPetEgg;
    private float fExpDelta;
    private bool bExpEffect;
    public GameObject goScore;
    public UILabel uiLabelScore;
    private int nTotalScore;

    private void Update()
    {
        if (bExpEffect)
        {
            // Clamping to 0 makes the last UpdateExp call run with fExpDelta exactly 0, so the
            // label ends at 0 and the exp at the full share before the flag is cleared.
            fExpDelta -= Time.deltaTime;
            fExpDelta = Mathf.Clamp(fExpDelta, 0.0f, EXP_DELTA_TIME);
            UpdateExp();

            if (fExpDelta <= 0.0f)
            {
                bExpEffect = false;
            }
        }
    }

    /// <summary>
    /// Only the icons are set here; call this before StartEffect so the revealed sprites show the
    /// right egg and pet.
    /// </summary>
    public void SetData(byte eggLevel, int petID)
    {
        nEggLevel = eggLevel;
        if (uiSpriteEffectHatch)
            uiSpriteEffectHatch.spriteName = NGPetPanel.GetBigIconEgg(eggLevel);
        if (uiSpriteEffectHatchTemp)
            uiSpriteEffectHatchTemp.spriteName = NGPetPanel.GetBigIcon(petID);
    }

    public void StartEffect()
    {
        // Hiding first keeps the sprites out of view for the 2.5-second drain, until PlayAllEffect
        // shows them.
        ActiveAll(false);
        SetEndingScore();
        StartExpEffect();

        // Invoke looks these methods up by name, so renaming PlayAllEffect, PlaySound or EndEffect
        // silently stops the matching step.
        Invoke("PlayAllEffect", EXP_DELTA_TIME);
        Invoke("PlaySound", 4.8f);
        Invoke("EndEffect", 8.0f);
    }

    private void SetEndingScore()
    {
        // The score is read once here; later changes to the family data do not affect the running
        // drain.
        nTotalScore = Managers.FamilyData.child.nTotalScore;
        if (uiLabelScore)
        {
            uiLabelScore.gameObject.SetActive(true);
            uiLabelScore.text = string.Format(StringDefine.Get(1225), nTotalScore);
        }
    }

    private void ActiveAll(bool bActive)
    {
        if (uiSpriteFXFade)
            uiSpriteFXFade.gameObject.SetActive(bActive);

        if (uiSpriteSuccess)
            uiSpriteSuccess.gameObject.SetActive(bActive);

        if (uiSpriteEffectHatch)
            uiSpriteEffectHatch.gameObject.SetActive(bActive);

        if (uiSpriteEffectHatchTemp)
            uiSpriteEffectHatchTemp.gameObject.SetActive(bActive);

        if (uiSpriteFXFeed)
            uiSpriteFXFeed.gameObject.SetActive(bActive);

        if (uiSpriteFXFade)
            uiSpriteFXFade.gameObject.SetActive(bActive);
    }

    private void OnEnable()
    {
        uiLabelScore.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        uiLabelScore.gameObject.SetActive(false);
    }

    private void PlayAllEffect()
    {
        // The objects are shown before their tweeners are played, so each animation starts
        // visible.
        ActiveAll(true);

        if (uiSpriteFXFade)
            NGPetPanel.PlayAllTweeners(uiSpriteFXFade.gameObject);

        if (uiSpriteSuccess)
            NGPetPanel.PlayAllTweeners(uiSpriteSuccess.gameObject);

        if (uiSpriteEffectHatch)
            NGPetPanel.PlayAllTweeners(uiSpriteEffectHatch.gameObject);

        if (uiSpriteEffectHatchTemp)
            NGPetPanel.PlayAllTweeners(uiSpriteEffectHatchTemp.gameObject);

        if (uiSpriteFXFeed)
            NGPetPanel.PlayAllTweeners(uiSpriteFXFeed.gameObject);
    }

    public void EndEffect()
    {
        ActiveAll(false);
        // Rewinding the tweeners lets the next StartEffect replay them from the start.
        ResetAllEffect();

        if (UIManager.Inst.ngPetPanel != null)
        {
            // During tutorial step IsTutorial(10) the panel is left in its current state instead
            // of switching to Select.
            if (!Managers.FamilyData.IsTutorial(10))
                UIManager.Inst.ngPetPanel.ChangeState(ePetMenu.Select);
        }
    }

    private void ResetAllEffect()
    {
        if (uiSpriteFXFade)
            NGPetPanel.ResetAllTweeners(uiSpriteFXFade.gameObject);

        if (uiSpriteSuccess)
            NGPetPanel.ResetAllTweeners(uiSpriteSuccess.gameObject);

        if (uiSpriteEffectHatch)
            NGPetPanel.ResetAllTweeners(uiSpriteEffectHatch.gameObject);

        if (uiSpriteEffectHatchTemp)
            NGPetPanel.ResetAllTweeners(uiSpriteEffectHatchTemp.gameObject);

        if (uiSpriteFXFeed)
            NGPetPanel.ResetAllTweeners(uiSpriteFXFeed.gameObject);
    }

    private void PlaySound()
    {
        Managers.Audio.Play("E_Arb_Success");
    }

    private void StartExpEffect()
    {
        bExpEffect = true;
        fExpDelta = EXP_DELTA_TIME;

        // The egg pet is fetched once per run and reused every frame by UpdateExp; if the panel is
        // missing, the previous reference stays.
        if (UIManager.Inst.ngPetPanel != null)
            ngPetEgg = UIManager.Inst.ngPetPanel.GetNGPet(NGPetPanel.EGG_SLOT);

        if (goScore)
            goScore.SetActive(true);

        if (uiLabelScore)
            uiLabelScore.gameObject.SetActive(true);
    }

    private void UpdateExp()
    {
        // The progress fraction runs from 0 to 1 as fExpDelta falls. Example: total 1000 with 1.25
        // s left gives 0.5, so the label shows 500 and dwExp becomes (int)500 / 100 = 5.
        float fValue = (EXP_DELTA_TIME - fExpDelta) / EXP_DELTA_TIME;
        fValue = Mathf.Clamp(fValue, 0.0f, 1.0f);

        if (uiLabelScore)
        {
            uiLabelScore.text = string.Format(StringDefine.Get(1225), (int)(nTotalScore * (1.0f - fValue)));

            if (ngPetEgg)
            {
                if (ngPetEgg.petData != null)
                {
                    // The cast applies before integer division, so a total of 150 at half progress
                    // gives 75 / 100 = 0 exp.
                    ngPetEgg.petData.dwExp = (int)(nTotalScore * fValue) / 100;
                }

                ngPetEgg.UpdateInfo();
            }
        }
    }
}
