using UnityEngine;

/// <summary>
/// キッチンのスクロールアニメ
/// </summary>
public class ScrollKitchen : MonoBehaviour
{
    /// <summary>
    /// 左スクロール
    /// </summary>
    public void ScrollLeft()
    {
        // Fetched on each call, so this object needs an Animator with a KitchenScrollLeft state.
        Animator animator = GetComponent<Animator>();
        animator.Play("KitchenScrollLeft");
    }

    /// <summary>
    /// 右スクロール
    /// </summary>
    public void ScrollRight()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("KitchenScrollRight");
    }
}
