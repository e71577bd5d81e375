/// <summary>
/// 特定商取引法表記ダイアログを管理する
/// </summary>
public class PopupOptionSpecialCommercial : PopupOption
{
	//-------------------------------------------
	//
	// 変数
	//
	//-------------------------------------------

    /// <summary>
    /// 本文テキスト
    /// </summary>
    private UILabel mLicence;

    /// <summary>
    /// タイトルテキスト
    /// </summary>
    private UILabel mLabelTitle;

	//-------------------------------------------
	//
	// 内部メソッド
	//
	//-------------------------------------------

      /// <summary>
    /// 本文テキストの参照
    /// </summary>
    private UILabel licence
    {
        get
        {
            if (this.mLicence == null)
            {
                // Finds the body label by the same fixed path the licence popup uses; if the path
                // changes in the prefab, FindChild returns null and GetComponent throws.
                this.mLicence = transform.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();
            }
            return this.mLicence;
        }
    }
    /// <summary>
    /// タイトルテキストの参照
    /// </summary>
    private UILabel labelTitle
    {
        get
        {
            if (this.mLabelTitle == null)
            {
                // Uses the same lazy, cached lookup for the title label.
                this.mLabelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
            }
            return this.mLabelTitle;
        }
    }
    /// <summary>
    /// ポップアップの親
    /// </summary>
    private PopupAgreement mParent;

	//-------------------------------------------
	//
	// 外部から利用されるメソッド
	//
	//-------------------------------------------
    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(PopupAgreement parent)
    {
        // The parent must be stored before any close, because Close calls it; closing before Init
        // would throw on the null parent.
        mParent = parent;

        // Record 0 of this table is the title and record 1 is the body, so at least two records
        // are required.
        labelTitle.text = StaticDataLoader.s_SecialCommercialCode.records[0].Text;
        licence.text = StaticDataLoader.s_SecialCommercialCode.records[1].Text;

        // Pushes this popup's Close onto the back-button stack so the back key and the close
        // button share one exit path.
        BackButtonDispatcher.Add(Close, false);
    }

    /// <summary>
    /// クリック時処理
    /// </summary>
    public void OnClickClose()
    {
        // Pops and runs the top dispatcher entry, which is the Close registered in Init while this
        // popup is the newest registration.
        BackButtonDispatcher.PopAndExecute();
    }

    /// <summary>
    /// 閉じる時
    /// </summary>
    public override void Close()
    {
        // Puts the parent agreement popup back to its idle state before the base Close tears this
        // popup down.
        mParent.SetStateIdle();

        base.Close();
    }

    /// <summary>
    /// 破棄時処理
    /// </summary>
    private void OnDestroy()
    {
    }
}
