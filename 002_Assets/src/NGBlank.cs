using UnityEngine;

// 빈 화면 패널 (UIManager.ngBlank)
public class NGBlank : MonoBehaviour
{
}
