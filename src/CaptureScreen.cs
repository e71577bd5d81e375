/*
 * Takes a screenshot in a coroutine and reports progress through two callbacks. If the application
 * was paused since the last shot, it first waits 0.2 seconds and then for UserServer to report its
 * request finished. It captures at end of frame and runs capturedCallBack one frame later. It then
 * polls up to ten seconds for the file to exist at savePath, waits another half second and runs
 * endCallBack.
 */
using UnityEngine;
using System.Collections;

public class CaptureScreen : GMonoBehaviour  {
    bool resume = false;
    /// <summary>
    /// 指定したパスにスクリーンショットを保存する
    /// </summary>
    /// <param name="savePath">File.Existでファイルの存在確認を行うので、必ず拡張子をつけること</param>
    /// <param name="capturedCallBack">スクリーンショットを撮った直後に呼ばれるコールバック</param>
    /// <param name="endCallBack">ファイルの保存が終了し呼ばれるコールバック</param>
    public void ScreenShot(string savePath, EventDelegate capturedCallBack, EventDelegate endCallBack) {
        StartCoroutine(_ScreenShot(savePath, capturedCallBack, endCallBack));
    }

    private IEnumerator ResumeConnectionWait() {
        yield return new WaitForSeconds(0.2f);

        while (true) {
            if (UserServer.IsFinishRequest()) {
                break;
            }
            yield return null;
        }
    }

    IEnumerator _ScreenShot(string savePath, EventDelegate capturedCallBack, EventDelegate endCallBack) {
        // After a resume, waits for the reconnect before capturing.
        if (resume) {
            resume = false;
            // The flag is cleared before waiting, so only the first capture after a pause waits
            // for the reconnect.
            yield return StartCoroutine(ResumeConnectionWait());
        }

        if (endCallBack == null) {
            Debug.LogError("終了時のコールバックがありません.");
            yield break;
        }
        // パスからファイル名を抜き出す
        var file = savePath.Substring(savePath.LastIndexOf("/") + 1);

        yield return new WaitForEndOfFrame();   // ここで処理時間かかるのでUI非表示してから呼ぶと良い

        // スクリーンショット撮る。ファイル名はファイルパスより呼び出し
        Application.CaptureScreenshot(file);

        yield return null;

        capturedCallBack.Execute();

        // ファイルが作成されるのを待つ
        System.DateTime startTime = System.DateTime.Now;
        // This reads the whole-seconds component of the elapsed time. If the file never appears,
        // the loop gives up after 10 seconds and endCallBack still runs.
        while ((System.DateTime.Now - startTime).Seconds < 10) {
            if (System.IO.File.Exists(savePath)) {
                break;
            }
            yield return null;
        }

        file = null;

        yield return new WaitForSeconds(0.5f);

        endCallBack.Execute();
        yield return null;
    }

	void OnApplicationPause(bool pause){
		// Only a pause sets the flag; the next _ScreenShot clears it.
		if (pause) resume = true;
	}

}
