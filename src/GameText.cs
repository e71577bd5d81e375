/*
 * Paged message box that types each string out one character per frame and advances on tap. Init
 * stores the pages and the event receiver and hides the box, and Open or SetTexts shows it with a
 * page. Each frame, Update rebuilds the label from the first textFrame characters, keeping colour
 * tags and backslash-n escapes whole, until the string is done and the tap marker appears. Next
 * either completes the current page or moves on, and tells the receiver when the pages run out or
 * a null page is reached.
 */
using UnityEngine;

public class GameText : GMonoBehaviour {

    TextEventReceiver mEventReceiver;

    [SerializeField]
    int page;
    public int Page {
        get { return page; }
    }

    /// <summary>
    /// String of the page being typed. While it is null, Update draws nothing.
    /// </summary>
    string naviText;

    /// <summary>
    /// Number of loop steps over naviText drawn so far. Update raises it by one per frame until it
    /// reaches naviText.Length.
    /// </summary>
    int textFrame;

    /// <summary>
    /// Pages in order, indexed by page. A null entry ends the text early in Next.
    /// </summary>
    string[] allTextDatas;

    UILabel mTextLabel = null;
    /// <summary>
    /// Each child lookup here is cached on first use, so the Message, TapNext and Background
    /// children must exist under this object.
    /// </summary>
    UILabel textLabel {
        get {
            if(mTextLabel == null) {
                mTextLabel = transform.FindChild("Message").GetComponent<UILabel>();
            }
            return mTextLabel;
        }
    }

    GameObject mTapNext = null;
    GameObject tapNext {
        get {
            if (mTapNext == null) {
                mTapNext = transform.FindChild("TapNext").gameObject;
            }
            return mTapNext;
        }
    }

    UISprite mBackGround = null;
    UISprite backGround {
        get {
            if (mBackGround == null) {
                mBackGround = transform.FindChild("Background").GetComponent<UISprite>();
            }
            return mBackGround;
        }
    }

    /// <summary>
    /// currentTime grows by frame time but is clamped to targetTime. With both reset to zero in
    /// Init, it stays at zero.
    /// </summary>
    private float targetTime = 0.0f;
    private float currentTime = 0.0f;
    /// <summary>
    /// Starts true, so Update types nothing until Open, SetTexts or Next starts a page.
    /// </summary>
    private bool isFinishDraw = true;

    /// <summary>
    /// Resets paging and hides the box. It stays hidden until Open or SetTexts shows it.
    /// </summary>
    public void Init(TextEventReceiver _eventReceiver,string[] _textDatas) {
        mEventReceiver = _eventReceiver;

        gameObject.SetActive(false);

        page = 0;

        textFrame = 0;

        allTextDatas = _textDatas;

        tapNext.SetActive(false);

        currentTime = 0.0f;
        targetTime = 0.0f;
        currentTime = 0.0f;
    }

    public void Update() {
        currentTime += Time.deltaTime;

        if (currentTime >= targetTime) {
            currentTime = targetTime;
        }

        // Timing runs every frame. Typing stops once the page is finished or no page is set.
        if (isFinishDraw) { return; }
        if(naviText == null) { return; }
        
        // The whole prefix is redrawn from scratch each frame so that a tag is always emitted in
        // one piece. Example: for "[ff0000]Hi", at textFrame 1 the step at i=0 emits the
        // eight-character tag and jumps i to 7, which ends the loop. textFrame 1 through 8 all
        // draw just the tag, and H first appears at textFrame 9.
        if (textFrame < naviText.Length) {
            textFrame++;
            textLabel.text = string.Empty;

            for (int i = 0; i < textFrame; i++) {
                string newText = naviText.Substring(i, 1);

                // A colour tag is kept whole: "[" plus six hex digits and "]" (eight characters)
                // or "[-]" is appended at once and the index jumps past it.
                if(newText == "[") {
                    //カラーコード
                    if(
                        _CheckColorString(naviText.Substring(i+1, 1)) &&
                        _CheckColorString(naviText.Substring(i+2, 1)) &&
                        _CheckColorString(naviText.Substring(i+3, 1)) &&
                        _CheckColorString(naviText.Substring(i+4, 1)) &&
                        _CheckColorString(naviText.Substring(i+5, 1)) &&
                        _CheckColorString(naviText.Substring(i+6, 1)) &&
                        naviText.Substring(i+7, 1) == "]"){
                        newText = naviText.Substring(i, 8);
                        i += 7;
                    } else if(
                        naviText.Substring(i+1, 1) == "-" &&
                        naviText.Substring(i+2, 1) == "]") {

                        newText = naviText.Substring(i, 3);
                        i += 2;
                    }

                }
                 
                // A literal backslash followed by n becomes a real line break, and both characters
                // are consumed.
                if (newText == "\\" && naviText.Substring(i+1, 1) == "n") {
                    newText = "\n";
                    i += 1;
                }

                textLabel.text = textLabel.text + newText;
            }
        }
        else {
            // Reached on the frame after the full page is drawn. It shows the tap marker and stops
            // typing.
            tapNext.SetActive(true);
            isFinishDraw = true;
        }
    }

    /// <summary>
    /// Ignored while the box is visible, so a second call cannot restart a page. page is reset to 0
    /// whatever textIndex is, so the first Next moves on to allTextDatas[1].
    /// </summary>
    public void Open(int textIndex = 0) {
        if (gameObject.activeSelf) { return; }

        gameObject.SetActive(true);
        page = 0;
        textFrame = 0;
        isFinishDraw = false;
        textLabel.text = string.Empty;
        naviText = allTextDatas[textIndex];
        tapNext.SetActive(false);
    }

    /// <summary>
    /// Unlike Open, this replaces the pages and restarts from the first one even when the box is
    /// already visible.
    /// </summary>
    public void SetTexts(string[] _textDatas) {
        allTextDatas = _textDatas;
        gameObject.SetActive(true);
        page = 0;
        textFrame = 0;
        isFinishDraw = false;
        textLabel.text = string.Empty;
        naviText = allTextDatas[0];
        tapNext.SetActive(false);
    }

    #region イベント

    /// <summary>
    /// Tap handler: plays the ok sound, then advances exactly as Next does.
    /// </summary>
    void OnClick() {
        globalObject.soundManager.PlaySE("ok");
        Next();
    }

    void SetTargetSize() {
    }

    public void Next() {
        tapNext.SetActive(false);

        // A tap while typing sets textFrame one short of the end, so the next Update draws the
        // whole page and shows the marker. A tap after that moves to the next page.
        if (naviText != null && textFrame < naviText.Length) {
            textFrame = naviText.Length - 1;
        }
        else {
            page++;

            // Past the last page, or at a null page, only the receiver is told. The box itself is
            // not hidden here.
            if (allTextDatas.Length <= page) {
                if(mEventReceiver != null) {
                    mEventReceiver.EndText();
                }
            }
            else {
                naviText = allTextDatas[page];

                if (naviText == null) {
                    if(mEventReceiver != null) {
                        mEventReceiver.EndText();
                    }
                } else {
                    textLabel.text = string.Empty;
                    textFrame = 0;
                    isFinishDraw = false;
                }
            }
        }
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    public void Reopen() {
        gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// True only for one hexadecimal digit in either case. It is used to recognise the six digits
    /// of a colour tag.
    /// </summary>
    private bool _CheckColorString(string str) {
        if (str == "0"
            || str == "1" 
            || str == "2" 
            || str == "3" 
            || str == "4" 
            || str == "5" 
            || str == "6" 
            || str == "7" 
            || str == "8" 
            || str == "9" 
            || str == "a" 
            || str == "A" 
            || str == "b" 
            || str == "B" 
            || str == "c" 
            || str == "C" 
            || str == "d" 
            || str == "D" 
            || str == "e" 
            || str == "E" 
            || str == "f" 
            || str == "F") {
            return true;
        }

        return false;
    }

    public void Step() {
    }
}
