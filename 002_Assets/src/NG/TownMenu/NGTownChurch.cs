/*
 * Closes the church popup by deactivating its own GameObject.
 */
using UnityEngine;

public class NGTownChurch : MonoBehaviour
{    
    public void funcClose()
    {
        gameObject.SetActive(false);
    }
}
