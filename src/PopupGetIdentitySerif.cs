/*
 * Shows a popup announcing a newly obtained voice line, with the egg's character sprite and the
 * line's sprite. Init fills the labels and sprites, registers OnClose with the back-button
 * dispatcher and starts the voice with the BGM lowered. Each frame, Run keeps the lowered volume
 * applied until the voice stops, then enables the close and play buttons. The original BGM volume
 * kept in `volume` is restored in OnClose and OnDestroy. SaySerif replays the voice only when it
 * is not already playing.
 */
using UnityEngine;

public class PopupGetIdentitySerif : PopupController
{
    private PlayButtonAnimation mPlayButton;

    /// <summary>
    /// Looked up once under TransformObject/PlayButton and cached; later reads reuse the cached
    /// component.
    /// </summary>
    private PlayButtonAnimation playButton
    {
        get
        {
            if (mPlayButton == null)
            {
                mPlayButton = transform.FindChild("TransformObject/PlayButton")
                                       .GetComponent<PlayButtonAnimation>();
            }
            return mPlayButton;
        }
    }

    private Collider mCloseButton;

    private Collider closeButton
    {
        get
        {
            if (mCloseButton == null)
            {
                mCloseButton = transform.FindChild("TransformObject/ButtonClose")
                                        .GetComponent<Collider>();
            }
            return mCloseButton;
        }
    }

    UISprite SerifSprite;
    UISprite EggSprite;
    int voice_id;

    float volume;
    float currVolume;

    bool is_play;

    public void Init(s_egg.Record egg, int serif_id)
    {
        // The close collider stays disabled until Run sees the voice finish, so the popup can't be
        // closed mid-line.
        is_play = true;
        closeButton.enabled = false;

        // 称号&コメント
        var title = transform.FindChild("TransformObject/Title").GetComponent<UILabel>();
        title.text = StaticDataLoader.GetCommonTextByKey("get_new_serif_title");
        var comment = transform.FindChild("TransformObject/Comment").GetComponent<UILabel>();
        comment.text = StaticDataLoader.GetCommonTextByKey("get_new_serif_comment");

        // セリフ画像
        voice_id = serif_id;

        SerifSprite = transform.FindChild("TransformObject/SerifWaku/SerifSprite").GetComponent<UISprite>();
        EggSprite = transform.FindChild("TransformObject/EggSprite").GetComponent<UISprite>();

        // The image id is zero-padded to three digits, so image_id 7 gives atlas and sprite name
        // "Chara_007".
        EggSprite.atlas = globalObject.atlases.GetContainAtlas("Chara_" + egg.image_id.ToString("D3"));
        EggSprite.spriteName = "Chara_" + egg.image_id.ToString("D3");

        // The atlas is chosen by serif_id and the sprite name is voice_id, which was just set to
        // the same value.
        SerifSprite.atlas = globalObject.atlases.GetSerifAtlas(serif_id.ToString());
        SerifSprite.spriteName = voice_id.ToString();

        // callback
        BackButtonDispatcher.Add(OnClose);
        // footer表示
        HeaderAccessor.footerObject.SetActive(true);

        // サウンドセット
        currVolume = volume = globalObject.user.bgmVolume;
        // `volume` keeps the user's BGM volume for restoring later, while currVolume is lowered to
        // 30% of it: 0.8 becomes 0.24.
        currVolume = volume * 0.3f;
        globalObject.soundManager.SetBGMVolume(currVolume);

        globalObject.soundManager.PlayVoice(voice_id.ToString());
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    void OnClose()
    {
        // Restores the BGM volume saved in Init and hides the footer that Init showed.
        Close();
        // 音を元に戻す
        globalObject.soundManager.SetBGMVolume(volume);
        // footerを消す
        HeaderAccessor.footerObject.SetActive(false);
    }

    public void OnClickBackButton()
    {
        // Pops and runs the latest dispatcher entry, which is OnClose when this popup's
        // registration from Init is on top.
        BackButtonDispatcher.PopAndExecute();
    }

    public void SaySerif()
    {
        // Skips the replay while the same voice is still playing, so taps during playback don't
        // restart it; otherwise it re-enters the lowered-volume state that Run watches.
        if (!globalObject.soundManager.isNowPlayingVoices(voice_id.ToString()))
        {
            is_play = true;
            currVolume = volume * 0.3f;
            globalObject.soundManager.SetBGMVolume(currVolume);

            globalObject.soundManager.PlayVoice(voice_id.ToString());
        }
    }

    void OnDestroy()
    {
        // globalObject is checked first because this can run during teardown, when the shared
        // object may already be gone.
        if (globalObject != null)
        {
            globalObject.soundManager.SetBGMVolume(volume);
            globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME);
        }
    }

    protected override void Run()
    {
        base.Run();
        if (is_play)
        {
            if (!globalObject.soundManager.isNowPlayingVoices(voice_id.ToString()))
            {
                currVolume = volume;
                playButton.SetPlayFinish();
                playButton.collider.enabled = true;
                closeButton.enabled = true;

                closeButton.GetComponent<UISprite>().color = Color.white;
                is_play = false;
            }
            globalObject.soundManager.SetBGMVolume(currVolume);
        }
    }

    /// <summary>
    /// Turns off both the Camera and the UICamera on the object named "Camera(00)Main";
    /// FunctorCloseAR.OnCloseAR turns the same two back on.
    /// </summary>
    public void ChangeARMode()
    {
        // カメラOFF

        GameObject cameraMain = GameObject.Find("Camera(00)Main");

        cameraMain.GetComponent<Camera>().enabled = false;

        cameraMain.GetComponent<UICamera>().enabled = false;
    }

    public Vector3 GetEggSize(s_egg.Record egg)
    {
        // Maps egg.size to a fixed vector; any size other than the three listed returns
        // Vector3.zero.
        switch (egg.size)
        {
            case (int)Constants.eEggSize.SMALL: return new Vector3(0, 37, 0);
            case (int)Constants.eEggSize.MEDIUM: return new Vector3(20, 62, 0);
            case (int)Constants.eEggSize.LARGE: return new Vector3(50, 188, 0);
        }
        return Vector3.zero;
    }
}

internal class FunctorCloseAR
{
    public void OnCloseAR()
    {
        // カメラON
        GameObject cameraMain = GameObject.Find("Camera(00)Main");

        cameraMain.GetComponent<Camera>().enabled = true;

        cameraMain.GetComponent<UICamera>().enabled = true;
    }
}
