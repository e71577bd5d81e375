/*
 * Shows a present box for the "Nisetama" present on the home screen and drives it with a state
 * machine in Update. The default state is WAIT_HOME_CHAGED, which moves to INIT once SceneHome
 * reports its change is done, or to END during the tutorial. INIT runs CheckPresentEnable, which
 * resets the present count after the cool time and picks NISETAMA_ENTRY or END. NISETAMA_ENTRY
 * sets the box sprite and remaining count, then shows it as IDLE. A tap in IDLE opens the movie
 * popup and moves to OPEN_POP; the popup receives this object and can change the state through
 * SetNewState.
 */
using UnityEngine;

/// <summary>
/// ニセたまプレゼントの表示
/// </summary>
public class PresentNisetama : GMonoBehaviour {

	/// <summary> 状態. </summary>
	public enum eState
	{
		WAIT_HOME_CHAGED,	//  [0]：ホーム遷画完了待ち
		INIT,				//  [1]：初期化
		NISETAMA_ENTRY,		//  [2]：出現演出
		IDLE,				//	[3]：待機.
		END,				//	[4]：終了
		OPEN_POP,           //  [5]: ポップアップオープン中
	}
	/// <summary>
	/// Public, so other code can read or set it directly as well as through SetNewState.
	/// </summary>
	public eState state;

    private SceneHome mSceneHome;
    private SceneHome sceneHome
    {
        get
        {
            if (mSceneHome == null)
            {
                mSceneHome = SceneManager.Search().sceneRoot.GetComponent<SceneHome>();
            }

            return mSceneHome;
        }
    }

    /// <summary>
    /// 条件チェックして、出現させるか決定.
    /// @note データ更新の外部から呼び出して使用
    /// </summary>
    public void CheckPresentEnable()
    {
        state = eState.END;

        // アニメータ
        transform.FindChild("Animator").gameObject.SetActive(false);

        // Cool time in seconds comes from user data; an active NISETAMA_COOL_TIME event replaces
        // it only when its value is positive.
        int cool_time = UserServer.GetUserData().mNisetamaCoolTime;
        EventServer.EventInfo coolTimeEvent = EventServer.GetEnableEventInfo(EventServer.eCategory.NISETAMA_COOL_TIME);
        if (coolTimeEvent != null && coolTimeEvent.mUnionInt > 0)
        {
            cool_time = coolTimeEvent.mUnionInt;
        }

        // クールタイムが過ぎていればプレゼント回数をリセット
        if (UserServer.GetNowDataTime() >= globalObject.user.NisetamaPresentTime.AddSeconds(cool_time))
        {
            globalObject.user.NisetamaPresentCount = 0;
        }

        // プレゼント回数をチェック
        if (UserServer.GetUserData().mNisetamaMovieCountMax <= globalObject.user.NisetamaPresentCount)
        {
            // 上限を超えた場合は非表示
            transform.FindChild("Animator").gameObject.SetActive(false);
            state = eState.END;
            return;
        }

        state = eState.NISETAMA_ENTRY;
    }

    /// <summary>
    /// 出現
    /// </summary>
    private void EnablePresentInit()
    {
        // プレゼントBOXの背景
        UISprite spr_box = Common.ComponentFindChild<UISprite>(gameObject, "Animator/AnimationObjects/PresentBox");
        // The last available present (count + 1 == max, for example count 4 of 5) uses
        // presentbox03. Other presents alternate by parity: count 0 gives presentbox01 and count 1
        // gives presentbox02.
        if (globalObject.user.NisetamaPresentCount + 1 == UserServer.GetUserData().mNisetamaMovieCountMax)
        {
            spr_box.spriteName = "presentbox03";
        }
        else
        {
            if (globalObject.user.NisetamaPresentCount % 2 == 0)
            {
                spr_box.spriteName = "presentbox01";
            }
            else
            {
                spr_box.spriteName = "presentbox02";
            }
        }

        // 残りプレゼント回数
        UILabel label = Common.ComponentFindChild<UILabel>(gameObject, "Animator/AnimationObjects/PresentBox/RestCount/Label");
        // The label shows max minus count: max 5 and count 2 gives 3.
        label.text = string.Format(StaticDataLoader.GetCommonTextByKey("nisetama_rest_text"),
                                   (UserServer.GetUserData().mNisetamaMovieCountMax - globalObject.user.NisetamaPresentCount));

        // アニメータ
        transform.FindChild("Animator").gameObject.SetActive(true);
        state = eState.IDLE;
    }

    /// <summary>
    /// プレゼントをタップ
    /// </summary>
    public void OnClickPresent()
    {
        // ポップアップが１つでも上がっている間は無効にする
        if (SceneManager.Search().sceneRoot.IsOpenPopup()) { return; }
        
        // IDLE以外は無効
        if (state != eState.IDLE) { return; }

        // The state changes before the popup opens, so a second tap fails the IDLE check above and
        // can't open another popup.
        SetNewState(eState.OPEN_POP);

        PopupController prefab = Resources.Load<PopupController>("Panels/PopupNisetamaPresentMovie");
        GameObject instance = prefab.OpenByChildAndGetInstance();

        PopupNisetamaPresentMovie script = instance.GetComponent<PopupNisetamaPresentMovie>();
        // ポップアップ初期化
        script.Init(transform.FindChild("Animator").gameObject, this);
    }

    /// <summary>
    /// 次のステートセット
    /// </summary>
    /// <param name="new_state">次のステート</param>
    public void SetNewState(eState new_state)
    {
        state = new_state;
    }

    // ---------- StateFunction ----------

	// Use this for initialization
	void Start () {
		
        // 初期化時は、非表示にしておく
        transform.FindChild("Animator").gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

        // IDLE, END and OPEN_POP do nothing here; they change only through CheckPresentEnable,
        // OnClickPresent or SetNewState.
        switch (state)
        {
            // ホーム遷画完了待ち
            case eState.WAIT_HOME_CHAGED:
                {
                    // Waits each frame until the home scene reports its change is complete.
                    if (sceneHome.IsChanged)
                    {
                        // チュートリアル中は表示しない
                        if (SceneManager.Search().IsTutorialMode())
                        {
                            state = eState.END;
                        }
                        else
                        {
                            state = eState.INIT;
                        }
                    }
                }
                break;
            // 初期化
            case eState.INIT:
                {
                    CheckPresentEnable();
                }
                break;
            // 出現
            case eState.NISETAMA_ENTRY:
                {
                    EnablePresentInit();
                }
                break;
            // 待機
            case eState.IDLE:
                {
                    // ひたすら待つ
                }
                break;
            case eState.END:
                {
                    
                }
                break;
            case eState.OPEN_POP:
                {

                }
                break;
            // ありえないステートにセットされた
            default:
                // Only reached if the state is set to a value outside the enum.
                Debug.LogError("存在しないステート:" + state.ToString());
                break;
        }
	}

    void OnDestroy()
    {
        
    }
}
