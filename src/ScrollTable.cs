using UnityEngine;

/// <summary>
/// テーブル画面スライドアニメーション
/// </summary>
public class ScrollTable : MonoBehaviour
{
    /// <summary>
    /// 左スクロール
    /// </summary>
    public void ScrollLeft()
    {
        // Fetched on each call, so this object needs an Animator with these TableScroll states.
        Animator animator = GetComponent<Animator>();
        animator.Play("TableScrollLeft");
    }

    /// <summary>
    /// 右スクロール
    /// </summary>
    public void ScrollRight()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("TableScrollRight");
    }

}
