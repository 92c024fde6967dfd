using UnityEngine;

public class GameStart : MonoBehaviour
{
}
