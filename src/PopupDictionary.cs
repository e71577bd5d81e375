/*
 * Fills a dictionary popup for one egg record and handles its buttons. Init must run first: it
 * stores the record and discovered flag that the Set* methods, tap handlers and OnDestroy read,
 * registers a back-key close, hides the header, and shows either the full entry or a locked
 * placeholder. Child widgets are found by path under TransformObject, many through lazily cached
 * properties. On destruction it puts the DictionaryManager back to STANDBY, stops either egg voice
 * that is still playing, and shows header and footer again.
 */
using UnityEngine;

/// <summary>
/// ポップアップ辞典.
/// </summary>
public class PopupDictionary : PopupController {
	/// <summary>
	/// ステータス.
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// IDEL is the enum's first value and so the field's default, which means State reads as
		/// IDEL until Init sets OPEN_POPUP.
		/// </summary>
		IDEL,
		OPEN_POPUP,
	}

	private const int RARITY_MAX = 5;
	/// <summary>
	/// The scene that TapTableSet switches to after placing the egg on the table.
	/// </summary>
	private const string SCENE_NAME_HOME = "Home";

	//ポップアップ辞典登録されたたまる.
	private s_egg.Record mEgg;
	//登録ずみかどうか.
	private bool mIsDiscovered;

	//ポップアップ辞典マネージャ.
	private DictionaryManager mDictionaryManager;
	/// <summary>
	/// Finds the manager by scene-wide object name on first access and caches it; if no such object
	/// exists, Find returns null and the GetComponent call throws.
	/// </summary>
	private DictionaryManager dictionaryManager
	{
		get {
			if ( mDictionaryManager == null ) {
				mDictionaryManager = GameObject.Find ("DictionaryManager").GetComponent<DictionaryManager>();
			}
			return mDictionaryManager;
		}
	}

	//作った回数.
	private UILabel mMakeCountTitle;
	//奉納GP.
	private UILabel mGetGPTitle;
	//テーブル上に乗せたときのたまごチコ.
	private GameEggTable mGameEggTable;
	//なんとなーく．
	private GameObject mButtonUniqueSerif;
	//約騎士より．
	private GameObject mButtonRareUniqueSerif;
	//カテゴリー名ラベル.
	private UILabel mLabelCategoryName;

	//ステータス.
	private eState state;

	/// <summary>
	/// Each of these accessors resolves a fixed child path once and caches it; if a child is
	/// renamed or moved, FindChild returns null and the first access throws.
	/// </summary>
	private UILabel makeCountTitle
	{
		get {
			if ( mMakeCountTitle == null ) {
				mMakeCountTitle = transform.FindChild ("TransformObject/MakeCount/Label").GetComponent<UILabel>();
			}
			return mMakeCountTitle;
		}
	}

	private UILabel getGPTitle
	{
		get {
			if ( mGetGPTitle == null ) {
				mGetGPTitle = transform.FindChild ("TransformObject/GP/Label").GetComponent<UILabel>();
			}
			return mGetGPTitle;
		}
	}

	private GameEggTable gameEggTable
	{
		get {
			if ( mGameEggTable == null ) {
				mGameEggTable = transform.FindChild ("TransformObject/Gudetama").GetComponent<GameEggTable>();
			}
			return mGameEggTable;
		}
	}

	private GameObject buttonUniqueSerif
	{
		get {
			if ( mButtonUniqueSerif == null ) {
				mButtonUniqueSerif = transform.FindChild ("TransformObject/ButtonSerif1").gameObject;
			}
			return mButtonUniqueSerif;
		}
	}

	private GameObject buttonRareUniqueSerif
	{
		get {
			if ( mButtonRareUniqueSerif == null ) {
				mButtonRareUniqueSerif = transform.FindChild ("TransformObject/ButtonSerif2").gameObject;
			}
			return mButtonRareUniqueSerif;
		}
	}

	private UILabel labelCategoryName
	{
		get {
			if ( mLabelCategoryName == null ) {
				mLabelCategoryName = transform.FindChild ("TransformObject/Category").GetComponent<UILabel>();
			}
			return mLabelCategoryName;
		}
	}

	/// <summary>
	/// 状態取得.
	/// </summary>
	/// <returns>ステータス.</returns>
	public eState State { get{ return this.state; } }
	
	/// <summary>
	/// 状態をセットします.
	/// </summary>
	public void SetState(eState newState) {
		state = newState;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(s_egg.Record egg, bool isDiscovered) {
		//back key eventを登録する.
		BackButtonDispatcher.Add( delegate() {
			// Pressing the back key closes this popup through the base class.
			Close();
		}, false);

		// こちらはPopup側で管理して非表示
		HeaderAccessor.headerObject.SetActive(false);

		// パラメータセット
		mEgg = egg;
		// Kept so the tab and table-set handlers can refuse to act for an undiscovered egg.
		mIsDiscovered = isDiscovered;

		// 開く
		SetState(eState.OPEN_POPUP);

		//作ったお料理の数ラベル.
		makeCountTitle.text = StaticDataLoader.GetCommonTextByKey ("make_egg_count_title");
		//獲得(奉納)GPラベル.
		getGPTitle.text = StaticDataLoader.GetCommonTextByKey ("get_egg_gp_title");

		//登録されたたまるかどうか.
		if (isDiscovered)
		{
			// The two branches write the same name, number, GP, count and explanation labels, so
			// exactly one of them must run for the popup to be complete.
			SetDiscovered();
		}
		else
		{
			SetUndiscovered();
		}

		//「No.8　エッグカテゴリー：キラキラタマゴ」
		labelCategoryName.text = StaticDataLoader.GetCommonTextByKey ("dictionary_egg_category") + "：" + StaticDataLoader.GetAchievementCategoryNameById(egg.achievement_category_id);

		//レア度のリボン表示.
		Transform trans = transform;
		// Rarity above the cap is clamped, so with rarity 3, ribbons Rarity1 to Rarity3 turn on
		// and the rest turn off; a rarity of 0 or below shows none.
		int rareItemId = mEgg.rarity;
		if ( rareItemId > Constants.GUDETAMA_RARITY_MAX) {
			rareItemId = Constants.GUDETAMA_RARITY_MAX;
		}

		// Children are named Rarity1 up to the cap, and each one is set explicitly on or off.
		for( int i = 1; i <= Constants.GUDETAMA_RARITY_MAX; i += 1) {
			if( rareItemId >= i) {
				trans.FindChild("TransformObject/Rarity/Rarity" + i).gameObject.SetActive(true);
			}
			else {
				trans.FindChild("TransformObject/Rarity/Rarity" + i).gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// 登録済みの場合の表示を設定.
	/// </summary>
	private void SetDiscovered()
	{
		Transform trans = transform;
		//説明欄.
		trans.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>().text = StaticDataLoader.GetEggExplainById(mEgg.egg_id);
		//たまご名前.
		trans.FindChild("TransformObject/Name/LabelName").GetComponent<UILabel>().text = StaticDataLoader.GetEggNameById(mEgg.egg_id);
		//No.+図鑑ID.
		trans.FindChild("TransformObject/Name/LabelNumber").GetComponent<UILabel>().text = "No." + mEgg.dictionary_id;
		//固有GP.
		trans.FindChild("TransformObject/GP/LabelGP").GetComponent<UILabel>().text = mEgg.born_GP + "GP";
		//作った回数.
		string makeCount = globalObject.userDictionary.dicAdults[mEgg.egg_id].eatCount + I2.Loc.LocalizationManager.GetTermTranslation ("TimesCount");
		// The count is read from dicAdults by egg_id without a check, so a discovered egg must
		// already have an entry there.
		trans.FindChild("TransformObject/MakeCount/LabelMakeCount").GetComponent<UILabel>().text = makeCount;

		//卓上にあるとき
		s_item_lists.Record miniGudetamaData = StaticDataLoader.GetItemDataByEffectId ((int)Constants.eItemEffectType.OPEN_PUT_GUDETAMA);

		//ミニテーブルがあったら制御する必要がある
		GameObject tableSetButton = trans.FindChild ("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton> ().gameObject;
		// The table-set button only appears when the user owns the item whose effect is
		// OPEN_PUT_GUDETAMA (3); the later table-egg check relies on this active state.
		tableSetButton.SetActive (globalObject.user.cookItemIds.Contains (miniGudetamaData.id));

		//たまご.
		GameEggTable eggTable = transform.FindChild("TransformObject/Gudetama").GetComponent<GameEggTable>();
		// The egg view gets the same Init call as for an undiscovered egg; only SetDiscoverd(true)
		// switches it to the revealed look.
		eggTable.Init(mEgg, false, false, false);
		eggTable.SetDiscoverd(true);

		//それぞれのセリフの取得状況によってボタンを非表示.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_voice ) || mEgg.unique_voice <= 0 ) {
			//フラグが立っていないならボタンを押せなくする.
			buttonUniqueSerif.GetComponent<UIButton>().isEnabled = false;
		}

		// A voice button is disabled when its id is zero or negative or that voice is not yet
		// unlocked for this egg; this code only disables these buttons and never re-enables them.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_rare_voice )  || mEgg.unique_rare_voice <= 0) {
			//フラグが立っていないならボタンを押せなくする.
			buttonRareUniqueSerif.GetComponent<UIButton>().isEnabled = false;
		}

		// The button is checked only when it is visible, so the egg already on the table gets a
		// shown but disabled button.
		if (tableSetButton.activeSelf)
		{
			if (mEgg == globalObject.user.tableEgg)
			{
				//卓上にすでにあるたまごだったら.
				trans.FindChild("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton>().isEnabled = false;
			}
		}

	}

	/// <summary>
	/// 未登録の場合の表示を設定.
	/// </summary>
	private void SetUndiscovered()
	{
		// Shows the name as ??? and the count as 0, but leaves the number and GP visible.
		Transform trans = transform;
		//たまご名前.
		trans.FindChild("TransformObject/Name/LabelName").GetComponent<UILabel>().text = "???";
		//No.+図鑑ID.
		trans.FindChild("TransformObject/Name/LabelNumber").GetComponent<UILabel>().text = "No." + mEgg.dictionary_id;
		//固有GP.
		trans.FindChild("TransformObject/GP/LabelGP").GetComponent<UILabel>().text = mEgg.born_GP + "GP";
		//作った回数.
		trans.FindChild("TransformObject/MakeCount/LabelMakeCount").GetComponent<UILabel>().text = "0";
		//説明欄.
		trans.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey ("dictionary_def_explain");

		GameObject tableSetButton = trans.FindChild ("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton> ().gameObject;
		// An undiscovered egg cannot be placed on the table.
		tableSetButton.SetActive (false);

		//たまご.
		GameEggTable eggTable = transform.FindChild("TransformObject/Gudetama").GetComponent<GameEggTable>();
		eggTable.Init(mEgg, false, false, false);
		eggTable.SetDiscoverd(false);
		
		// The button is disabled as well as hidden, so it stays unusable even if it is activated
		// again.
		trans.FindChild("TransformObject/Menu/ButtonTableSet").GetComponent<UIButton>().isEnabled = false;

		//サイズの鍵の位置を調整.
		switch(mEgg.size)
		{
			// The lock's y offset depends on size: small 0, medium -31, large -94; any other size
			// leaves the lock where it was.
			case (int)Constants.eEggSize.SMALL://小
				trans.FindChild("TransformObject/Lock").localPosition = new Vector3(0, 0, 0);
				break;
			case (int)Constants.eEggSize.MEDIUM://中
				trans.FindChild("TransformObject/Lock").localPosition = new Vector3(0, -31, 0);
				break;
			case (int)Constants.eEggSize.LARGE://大
				trans.FindChild("TransformObject/Lock").localPosition = new Vector3(0, -94, 0);
				break;
		}

		//皿の表示切り替え.
		if ( mEgg.dish.Equals(1) ) {
			// The plate is shown only when dish equals 1; every other value hides it.
			transform.FindChild("TransformObject/Gudetama/Plate").gameObject.SetActive(true);
		}
		else {
			transform.FindChild("TransformObject/Gudetama/Plate").gameObject.SetActive(false);
		}


		//それぞれのセリフの取得状況によってボタンを非表示.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_voice ) || mEgg.unique_voice <= 0 ) {
			//フラグが立っていないならボタンを押せなくする.
			buttonUniqueSerif.GetComponent<UIButton>().isEnabled = false;
		}

		// This is the same voice-button rule as for a discovered egg, so an undiscovered egg can
		// still offer a voice the user has unlocked.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_rare_voice )  || mEgg.unique_rare_voice <= 0) {
			//フラグが立っていないならボタンを押せなくする.
			buttonRareUniqueSerif.GetComponent<UIButton>().isEnabled = false;
		}

	}

	/// <summary>
	/// 削除.
	/// </summary>
	private void OnDestroy() {
		// The manager is looked up fresh and null-checked here, so destruction still completes
		// when no DictionaryManager object exists.
		GameObject obj = GameObject.Find ("DictionaryManager");
		if (obj != null) {
			//DestroyObjectによりセリフのフラグが戻らないので.
			obj.GetComponent<DictionaryManager>().SetState(DictionaryManager.eState.STANDBY);
		}

		//開いていたセリフを止める.
		SoundManager sound = globalObject.soundManager;
		// Voice names are the decimal text of the voice ids, for example id 12 becomes "12".
		string uniqueVoiceName = mEgg.unique_voice.ToString();
		string rareUniqueVoiceName = mEgg.unique_rare_voice.ToString();
		
		// Each voice is stopped only if the sound manager reports it as playing.
		if( sound.isNowPlayingVoices(uniqueVoiceName))
		{
			sound.StopVoice(uniqueVoiceName);
		}
		
		if( sound.isNowPlayingVoices(rareUniqueVoiceName))
		{
			sound.StopVoice(rareUniqueVoiceName);
		}

		// The record is cleared only after both voice names have been built from it.
		mEgg = null;

		// 閉じた事で再表示
		HeaderAccessor.headerObject.SetActive(true);
		// Init hides only the header, but both header and footer are turned back on here.
		HeaderAccessor.footerObject.SetActive(true);
	}
	
	/// <summary>
	/// データを最新の状態に更新
	/// </summary>
	public override void Refresh()
	{
		// 親の呼び出し
		base.Refresh ();

		// 鍵アイコン
		RefreshIcon (base.transform.FindChild ("TransformObject/Lock/SubCookWareIcons/Grid"));
		// Both icon grids under the lock are refreshed, and every child must carry a
		// ButtonShopItem or the loop throws.
		RefreshIcon (base.transform.FindChild ("TransformObject/Lock/CookItemIcons/Grid"));
	}

	/// <summary>
	/// 鍵アイコンを更新
	/// </summary>
	/// <param name="trns"></param>
	private void RefreshIcon(Transform trns)
	{
		foreach (Transform element in trns)
		{
			ButtonShopItem item = element.GetComponent<ButtonShopItem>();
			item.SetNewIcon ();
			item.SetIconColor ();
		}
	}

	/// <summary>
	/// メニュータブへのボタンをタップ.
	/// </summary>
	private void ChangTabMenu()
	{
		transform.FindChild("TransformObject/Tab/TabExplain").gameObject.SetActive(false);
		// Switching tabs just toggles the two tab objects; the menu tab can always be reached.
		transform.FindChild("TransformObject/Tab/TabMenu").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 解説タブへのボタンをタップ.
	/// </summary>
	private void ChangTabExplain()
	{
		//未登録の時には切り替えない.
		if(!mIsDiscovered)
		{
			// An undiscovered egg stays on the menu tab.
			return;
		}
		
		transform.FindChild("TransformObject/Tab/TabMenu").gameObject.SetActive(false);
		transform.FindChild("TransformObject/Tab/TabExplain").gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 卓上にのっているセリフを流す。　＝　なんとなーく.
	/// </summary>
	public void TapSerif_Unique()
	{
		//未登録の時は切り替えない.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_voice ) ) {
			// Only the unlock flag is checked here, while the non-positive id and disabled-button
			// cases are handled when the popup is filled.
			return;
		}
		gameEggTable.TapDictionarySerif (mEgg.unique_voice);
	}
	
	/// <summary>
	/// 卓上にのっているセリフを流す。　＝　約騎士より．
	/// </summary>
	public void TapSerif_RareUnique()
	{
		//未登録の時は切り替えない.
		if ( !globalObject.userDictionary.IsSayIdentitySerif( mEgg.egg_id, mEgg.unique_rare_voice ) ) {
			return;
		}
		
		gameEggTable.TapDictionarySerif (mEgg.unique_rare_voice);
	}
	
	/// <summary>
	/// Tapテーブルにセットする.
	/// </summary>
	private void TapTableSet()
	{
		//未登録の時は切り替えない.
		if(!mIsDiscovered)
		{
			// Only a discovered egg can be placed on the table.
			return;
		}
		
		User user = globalObject.user;
		// Puts this egg on the table, restarts the tap timer and resets the smoke tap count, then
		// saves before changing scenes.
		user.gudetamaID = mEgg.egg_id;
		user.LastEggTapTime = UserServer.GetNowDataTime ();
		user.SmokeEggTapCount = 0;

		//セーブする.
		user.Save (true, false);

		// Leaves the dictionary for the Home scene with a transition animation.
		SceneManager sceneManager = SceneManager.Search ();
		sceneManager.ChangeSceneWithAnimation (SCENE_NAME_HOME);
	}
}
