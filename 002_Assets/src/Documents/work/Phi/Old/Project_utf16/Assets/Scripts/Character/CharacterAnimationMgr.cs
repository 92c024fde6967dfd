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
        AssetBundleManager.OnSceneChange += OnSceneChange;
    }

    void OnSceneChange()
    {
    }
}
