/// <summary>
/// ライセンスダイアログを管理する
/// </summary>
public class PopupOptionLicence : PopupOption
{
	//-------------------------------------------
	//
	// 変数
	//
	//-------------------------------------------

    /// <summary>
    /// licenceテキスト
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
    /// licenceテキストの参照
    /// </summary>
    private UILabel licence
    {
        get
        {
            if (this.mLicence == null)
            {
                // Finds the body label by a fixed hierarchy path under this popup; if the prefab
                // path changes, FindChild returns null and the GetComponent call throws.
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
                // Uses the same lazy lookup as the body label, but under a different fixed path.
                this.mLabelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
            }
            return this.mLabelTitle;
        }
    }

	//-------------------------------------------
	//
	// 外部から利用されるメソッド
	//
	//-------------------------------------------
    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init()
    {
        // Record 0 of the licence table holds the title and record 1 holds the body, so the table
        // needs at least two records or this indexing throws.
        labelTitle.text = StaticDataLoader.s_LicenceText.records[0].Text;
        licence.text = StaticDataLoader.s_LicenceText.records[1].Text;

        // Registers Close with the back-button stack so the device back key closes this popup. The
        // false flag is passed unchanged.
        BackButtonDispatcher.Add(Close, false);
    }

    /// <summary>
    /// クリック時処理
    /// </summary>
    public void OnClickClose()
    {
        // Runs the same entry the back key would, so the close button and the back key both reach
        // Close through the dispatcher instead of calling it directly.
        BackButtonDispatcher.PopAndExecute();
    }

    /// <summary>
    /// 破棄時処理
    /// </summary>
    private void OnDestroy()
    {
    }
}
