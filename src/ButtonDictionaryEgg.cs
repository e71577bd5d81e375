/*
 * Draws one egg entry of the dictionary grid and opens its detail popup when clicked. Init stores
 * the record, takes the atlas from the icon name and writes the labels. It then greys out an egg
 * missing from the user's discovered adults. It also shows a badge counting how many of the egg's
 * two unique voices were heard. OnClick opens the popup only when isCooling is set, no popup is
 * open, and any DictionaryManager present is in STANDBY. It moves the manager to OPEN_POPUP before
 * opening.
 */
using UnityEngine;

/// <summary>
/// 図鑑の画面の選択ボタンのクラス.
/// </summary>
public class ButtonDictionaryEgg : GMonoBehaviour
{
	[SerializeField] private PopupController targetPopup;
	
	private s_egg.Record mEgg;			// このボタンが表すエッグデータ.
	private DictionaryManager mDictionaryManager;
	private UISprite mBackgroundSprite;
	private UISprite mCharaSprite;
	private UILabel mNameLabel;
	private UILabel mNumberLabel;
	private bool isDiscovered = true;   // 発見したかどうか.
	private bool isCooling;
	
	private DictionaryManager dictionaryManager {
		get {
			if( mDictionaryManager == null ) {
				mDictionaryManager = GameObject.Find( "DictionaryManager" ).GetComponent<DictionaryManager>();
			}
			return mDictionaryManager;
		}
	}
	private UISprite backgroundSprite {
		get {
			if( mBackgroundSprite == null ) {
				mBackgroundSprite = this.GetComponent<UISprite>();
			}
			return mBackgroundSprite;
		}
	}
	private UISprite charaSprite {
		get {
			if( mCharaSprite == null ) {
				mCharaSprite = this.transform.FindChild("Chara").GetComponent<UISprite>();
			}
			return mCharaSprite;
		}
	}
	private UILabel nameLabel {
		get {
			if( mNameLabel == null ) {
				mNameLabel = this.transform.FindChild("LabelName").GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}
	private UILabel numberLabel {
		get {
			if( mNumberLabel == null ) {
				mNumberLabel = this.transform.FindChild("LabelNumber").GetComponent<UILabel>();
			}
			return mNumberLabel;
		}
	}
	[SerializeField] private Color SerifCompColor;
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="_egg">_egg.</param>
	public void Init( s_egg.Record _egg, bool is_cooking )
	{
		mEgg = _egg;
		isCooling = is_cooking;
		
		this.transform.localScale = Vector3.one;
		charaSprite.spriteName    = "CharaIcon_"+ mEgg.image_id;

		charaSprite.atlas = globalObject.atlases.GetGudetamaAtlasButton (charaSprite.spriteName);
		// The background uses the icon's atlas, so both sprites must live in the atlas
		// GetGudetamaAtlasButton returns for the icon name.
		this.transform.GetComponent<UISprite>().atlas = charaSprite.atlas;
		
		// SetText must run before the discovery check, which replaces the name with ？？？ for
		// undiscovered eggs.
		SetText();
		
		// 発見したかどうか
		if( !globalObject.userDictionary.dicAdults.ContainsKey( mEgg.egg_id ) ) {
			// 発見してない場合はキャラのスプライトを薄くする.
			charaSprite.color = new Color( 1, 1, 1, 0.1f );// 透明度修正
			// 癇癪度合いによる色をなくす.
			backgroundSprite.color = new Color( 0.4f, 0.4f, 0.4f, backgroundSprite.color.a );
			
			// 発見していない場合は? ? ?で表記する
			nameLabel.text = "？？？";
			
			isDiscovered = false;

			// The lock appears only for an undiscovered egg built with is_cooking false, and that
			// button also ignores clicks.
			if( !isCooling ) {
				// 発見していない場合は鍵をかける
				this.transform.FindChild("Lock").gameObject.SetActive(true);
			}
		}else {
			// A discovered egg is clickable whatever is_cooking was.
			isCooling = true;
		}
		{
			// クリア演出がない
			int clearNum = 0;
			if (globalObject.userDictionary.dicAdults.ContainsKey( mEgg.egg_id ))
			{
				if (globalObject.userDictionary.IsSayIdentitySerif(mEgg.egg_id, mEgg.unique_voice))
				{
					clearNum ++;
				}
				if (globalObject.userDictionary.IsSayIdentitySerif(mEgg.egg_id, mEgg.unique_rare_voice))
				{
					clearNum ++;
				}
			}

			var serif = this.transform.FindChild("Serif");
			var label = serif.FindChild("Label").GetComponent<UILabel>();
			// clearNum 0 hides the badge, 1 shows it white, and 2 tints it SerifCompColor;
			// undiscovered eggs stay at 0.
			if (0 < clearNum) {
				if(clearNum == 1)
				{
					serif.GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					serif.GetComponent<UISprite>().color = SerifCompColor;
				}
				label.text = clearNum.ToString();
				serif.gameObject.SetActive (true);
			} else {
				serif.gameObject.SetActive (false);
			}
		}
	}
	
	private void SetText()
	{
		// ラベルの設定.
		numberLabel.text = "No." + mEgg.dictionary_id.ToString("D4");
		// dictionary_id 12 gives the object name 0012ButtonDictionaryEgg and the label No.0012.
		this.gameObject.name = mEgg.dictionary_id.ToString("D4") + "ButtonDictionaryEgg";
		nameLabel.text = StaticDataLoader.GetEggNameById( mEgg.egg_id );
	}
	
	private void OnClick() 
	{
		Debug.Log ("isCooling : " + isCooling);
		if (!isCooling) {
			return;
		}

		if(SceneManager.Search().sceneRoot.IsOpenPopup()) {
			return;
		}
		
		
		GameObject dictionaryManagerObject = GameObject.Find( "DictionaryManager" );
		// With no DictionaryManager object, the state check is skipped and the popup still opens.
		if( dictionaryManagerObject != null ) {
			if( dictionaryManager.State != DictionaryManager.eState.STANDBY ) {
				return;
			}
			dictionaryManager.SetState( DictionaryManager.eState.OPEN_POPUP );
		}
		
		GameObject popupObj = targetPopup.OpenAndGetInstance();
		popupObj.GetComponent<PopupDictionary>().Init( mEgg, isDiscovered );
	}

}
