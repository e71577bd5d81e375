/*
 * Receives the UI OnClick message on this collider object and forwards it to the SoySauce assigned
 * in the inspector.
 */
using UnityEngine;

public class SoySauceCollider : MonoBehaviour
{
    [SerializeField]
    private SoySauce parentSoySauce;

    void OnClick()
    {
        parentSoySauce.OnClickSoySauce();
    }
}
