using UnityEngine;

/// <summary>
/// ルーレットカットイン
/// </summary>
public class RouletteCutIn : MonoBehaviour {

    private Animator mAnimator;

    private Animator animator
    {
        get
        {
            if (mAnimator == null)
            {
                mAnimator = transform.FindChild("Anim").GetComponent<Animator>();
            }

            return mAnimator;
        }
    }

    /// <summary>
    /// カットイン再生
    /// </summary>
    public void PlayCutIn()
    {
        // Animator初期化
        animator.Play("RouletteCutIn");
    }

    /// <summary>
    /// 再生中かです。
    /// </summary>
    /// <returns><c>true</c>, if playing, <c>false</c> otherwise.</returns>
    public bool IsPlaying()
    {
        // 再生中か
        return animator.GetCurrentAnimatorStateInfo(0).IsName("RouletteCutIn");
    }
}
