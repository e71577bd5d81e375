/// <summary>
/// 再生ボタンのアニメーションを管理する
/// </summary>
public class PlayButtonAnimation : UnityEngine.MonoBehaviour
{
	//-------------------------------------------
	//
	// 変数
	//
	//-------------------------------------------
    /// <summary>
    /// Animatorコンポーネント
    /// </summary>
    private UnityEngine.Animator mButtonAnimator;

	//-------------------------------------------
	//
	// プロパティ
	//
	//-------------------------------------------
   
	/// <summary>
	/// buttonのアニメーションスクリプト
	/// </summary>
    private UnityEngine.Animator buttonAnimator
	{
		get
		{
		    // Caches the Animator on first access so GetComponent runs only once; if this object
		    // has no Animator, the field stays null and the lookup repeats on every access.
		    if (this.mButtonAnimator == null)
            {
                this.mButtonAnimator = gameObject.GetComponent<UnityEngine.Animator>();
            }
			return this.mButtonAnimator;
		}
	}

	//-------------------------------------------
	//
	// 内部メソッド
	//
	//-------------------------------------------

    /// <summary>
    /// クリック時処理
    /// </summary>
    private void OnClick()
    {
        // Switches the Animator straight to the "ButtonPlay" state; the name must match a state in
        // the controller or nothing plays.
        buttonAnimator.Play("ButtonPlay");
    }

	//-------------------------------------------
	//
	// 外部から利用されるメソッド
	//
	//-------------------------------------------

    /// <summary>
    /// 再生終了時処理
    /// </summary>
    public void SetPlayFinish()
    {
        // Returns the button to the "ButtonPlayIdle" state when playback ends, so callers outside
        // this class undo the click animation through it.
        buttonAnimator.Play("ButtonPlayIdle");
    }
}
