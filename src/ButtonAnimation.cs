/*
 * Plays push, press and idle animator states on a button in response to OnClick, OnPress and
 * OnDragOut messages. Each handler skips while the attached UIButton is disabled.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
    private Animator mButtonAnimator;
    private Animator buttonAnimator { get { if( mButtonAnimator == null ) { mButtonAnimator = gameObject.GetComponent<Animator>(); } return mButtonAnimator; } }
    private UIButton mUIButton;

    void OnClick() {
        // With no UIButton on the object, the animation always plays.
        if( mUIButton != null && !mUIButton.isEnabled ) {
            return;
        }
        buttonAnimator.Play( "ButtonPush" );
    }

    void OnPress( bool isPress ) {
        if( mUIButton != null && !mUIButton.isEnabled ) {
            return;
        }
        // Releasing plays nothing; only the press starts ButtonPress.
        if( isPress ) {
            buttonAnimator.Play( "ButtonPress" );
        }
    }

    void OnDragOut() {
        if( mUIButton != null && !mUIButton.isEnabled ) {
            return;
        }
        buttonAnimator.Play( "ButtonIdle" );
    }

    /// <summary>
    /// Adds a new Animator and gives it its own instantiated copy of the controller loaded from
    /// Resources. The handlers rely on this having run first.
    /// </summary>
    void Awake() {
        mUIButton = GetComponent<UIButton>();
        gameObject.AddComponent<Animator>();
        buttonAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate( Resources.Load( "Button/ButtonAnimator" ) );
    }
}
