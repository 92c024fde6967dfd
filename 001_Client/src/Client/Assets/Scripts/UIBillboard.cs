/*
 * Each frame, turns this object to face the same way as the target camera, when one is set.
 */
using UnityEngine;

public class UIBillboard : MonoBehaviour
{
    public Camera target;
    void Update()
    {
        if (target != null)
        {
            if (gameObject.transform.forward != target.transform.forward)
            {
                gameObject.transform.forward = target.transform.forward;
            }
        }
    }
}
