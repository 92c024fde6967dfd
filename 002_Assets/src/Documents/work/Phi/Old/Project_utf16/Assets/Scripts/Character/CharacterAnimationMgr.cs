/*
 * Applies height and body-shape scaling to a character through the shared CharacterScale. It
 * scales the object that carries the Animation, then sets the bone scale of every clip already on
 * that Animation.
 */
using UnityEngine;

public class CharacterAnimationMgr
{
    public class animationInfo
    {
        public string szClipName;
        public int morIndex;

        public animationInfo(string szClipName, int morIndex)
        {
            this.szClipName = szClipName;
            this.morIndex = morIndex;
        }
    }

    public class animationScaledClip
    {
        public int nHeight;
        public int nBrestType;              // 0은 평범, 1은 작은 가슴, 2는 큰 가슴
        public CharacterScale.SCALE_STATE eState;
        public AnimationClip aClip;
    }

    public CharacterScale boneScaler;

    public CharacterAnimationMgr()
    {
        boneScaler = new CharacterScale();
        // Subscribes to AssetBundleManager's scene-change event; the handler's body is empty.
        AssetBundleManager.OnSceneChange += OnSceneChange;
    }

    void OnSceneChange()
    {
    }

    public void SetEntityHeight(EntityPlayer entity)
    {
        SetEntityHeight(entity.entityGO, entity.nHeight, entity.eScaleState, entity.nBreastType);
    }

    public void SetEntityHeight(GameObject character, int nHeight, int nWeight, int nBrestType)
    {
        // Weight is used only to derive the scale state via EntityPlayer.GetEntityScaleState.
        SetEntityHeight(character, nHeight, EntityPlayer.GetEntityScaleState(nHeight, nWeight), nBrestType);
    }

    // 모델 크기와 이미 붙은 모든 클립의 뼈 크기를 키/체형에 맞춘다.
    public void SetEntityHeight(GameObject character, int nHeight, CharacterScale.SCALE_STATE eScaleState, int nBrestType)
    {
        if (character == null)
            return;

        Animation anim = character.GetComponentInChildren<Animation>();
        // Without an Animation component, the character object itself is scaled and no clip is
        // touched.
        boneScaler.SetGameObjectScale(nHeight, anim != null ? anim.gameObject : character, eScaleState);
        if (anim == null)
            return;

        foreach (AnimationState state in anim)
            boneScaler.SetBoneScale(nHeight, state.clip, eScaleState, nBrestType);
    }
}
