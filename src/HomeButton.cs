/*
 * Boots the assigned SceneRoot on click, unless the left mouse button is held.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour {
    [SerializeField] private SceneRoot home;
    
    private void OnClick()
    {
        if (Input.GetMouseButton(0))
        {
            return;
        }
        home.Boot();
    }
}
