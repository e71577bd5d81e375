/*
 * Plays the kitchen left and right scroll states on this object's Animator, which is fetched once
 * and cached.
 */
using UnityEngine;

public class ScreenAnimation : MonoBehaviour {
    [SerializeField]
    private HomeStateManagement homeStateManagement;
    [SerializeField]
    private GameObject objectCookingUI;

    private Animator mScreenAnimator;

    Animator GetAnimator()
    {
        if (mScreenAnimator == null)
        {
            mScreenAnimator = gameObject.GetComponent<Animator>();
        }
        return mScreenAnimator;
    }

    public bool isAnimation()
    {
        // Reports true while the current layer-0 state has a normalizedTime of at most 1, that is,
        // until its first pass has finished.
        return GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1;
    }


    public void ScrollLeft()
    {
        GetAnimator().Play("KitchenScrollLeft");
    }

    public void ScrollRight()
    {
        GetAnimator().Play("KitchenScrollRight");
    }
}
