/*
 * Shows the table's camera sprite in normal or golden style and keeps `state` matching the sprite
 * that was set. At Start it always sets normal first, then switches to golden when GDUtillity
 * reports the bonus photo-share time.
 */
using UnityEngine;

/// <summary>
/// テーブルのカメラ表示
/// </summary>
public class TableCamera : GMonoBehaviour {

    // カメラの状態
    public enum eState
    {
        NORMAL_MODE = 0,        //通常
        GOLDEN_MODE = 1,        //ゴールデン
    }

    /// <summary>
    /// カメラのステータス
    /// </summary>
    public eState state;

    /// <summary>ゴールデンカメラオブジェクト名</summary>
    private const string OBJ_CAMERA_GOLDEN_NAME = "MainCameraGold";
    /// <summary>通常カメラオブジェクト名</summary>
    private const string OBJ_CAMERA_NAME = "MainCamera";

    /// <summary>カメラ画像</summary>
    private UISprite cameraSprite;

    /// <summary>
    /// 初期化処理。
    /// </summary>
    private void Start()
    {
        InitTableCamera();
    }

    /// <summary>
    /// テーブル内のカメラを初期化する
    /// </summary>
    private void InitTableCamera()
    {
        // The sprite must be fetched before either Set method is called, since both write its
        // spriteName.
        cameraSprite = GetComponent<UISprite>();

        //初期化
        SetNormalCamera();

        // The check runs only once at Start; later changes need an explicit SetGoldenCamera or
        // SetNormalCamera call.
        if (GDUtillity.IsGetBornusPhotoShareTime())
        {
            SetGoldenCamera();
        }
    }

    /// <summary>
    /// ゴールデンカメラをセットする。
    /// </summary>
    public void SetGoldenCamera()
    {
        cameraSprite.spriteName = OBJ_CAMERA_GOLDEN_NAME;
        state = eState.GOLDEN_MODE;
    }

    /// <summary>
    /// 通常カメラをセットする。
    /// </summary>
    public void SetNormalCamera()
    {
        cameraSprite.spriteName = OBJ_CAMERA_NAME;
        state = eState.NORMAL_MODE;
    }
}
