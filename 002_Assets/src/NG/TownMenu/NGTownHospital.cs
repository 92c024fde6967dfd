/*
 * Closes the hospital popup by deactivating its own GameObject.
 */
using UnityEngine;

public class NGTownHospital : MonoBehaviour
{
    public void funcClose()
    {
        gameObject.SetActive(false);
    }
}
