/*
 * Runs the home-screen egg character: GameEggTable.Init loads the character object, sets its
 * sprite, collider, plate, animation clips and coin emitter areas. Afterwards, GudetamaSprite
 * forwards clicks and presses to Tap and Press. Tap plays a tap animation, may draw a spoken line
 * once the voice timer has run out, and on home or fever screens adds GP and shows a pooled
 * GetCoin effect that fades out by itself. Update keeps the idle animation looping, advances the
 * voice timer only while tapping, and manages the smoke line object. SceneHome waits for global
 * standby before initialising the scene, and SoySauceColliderOverride mirrors another collider and
 * forwards its clicks.
 */
using System.Linq;
using UnityEngine;

// ホームのメインオブジェクト
public class GameEggTable : GMonoBehaviour
{
	#region define

	/// <summary>
	/// Asset bundle path and asset name passed to ABLoader.Load in Init; the loaded object is used
	/// only when no anim control was assigned in the Inspector.
	/// </summary>
	private const string ASSET_BUNDLE_GUDETAMA_ADULT_PATH = "gudetamaadults";
	private const string ASSET_BUNDLE_GUDETAMA_ADULT_NAME = "GudeAdult";
	private const string GUDETAMA_ANIM_PATH = "Egg";
	/// <summary>
	/// Prefix for the talking animation; Init appends anim_id as two digits, so anim_id 3 gives
	/// "Anime03".
	/// </summary>
	private const string GUDETAMA_TAP_ANIM = "Anime";
	private const string GUDETAMA_TAP_ANIM_SMALL = "AnimePuni";
	private const string GUDETAMA_TAP_ANIM_IDLE = "EggAdultStopAnim";
	private const string GUDETAMA_TUTORIAL_ANIM_IDLE = "EggAdultTutorialAnim";
	private const string GUDETAMA_PRESS_ANIM = "GudePress";

	/// <summary>
	/// Size of emitterRects; TabGPProcess picks a random index below this value, so it must match
	/// the number of child sprites in the emitter prefabs.
	/// </summary>
	private const int EMITTER_MAX = 8;	// コイン発生場所最大数

	#endregion

	#region field

	// インスタンスから設定する

	[SerializeField] private GudeAdultAnimControl tableGudetamaAnimControlObj;
	[SerializeField] private Animation gudetamaAnimations;

	/// <summary>
	/// Animation played while a spoken line is shown; Tap polls whether it is still playing to
	/// decide if the character is still talking.
	/// </summary>
	[SerializeField] private string tapAnimKey;
	[SerializeField] private string tapAnimSmallKey;

	/// <summary>
	/// Counts taps that reach the GP branch in Tap; it is never reset in this class.
	/// </summary>
	[SerializeField] private int tapNum;

	[SerializeField] private s_egg.Record mEgg;

	[SerializeField] private SoySauce mSoySouce;

	/// <summary>
	/// Filled in Init from the emitter prefab's child sprites; slots whose child has no UISprite
	/// stay null.
	/// </summary>
	[SerializeField] private EmitterRect[] emitterRects;

	// Inspector

	[SerializeField] private GameObject coinPrefab;
	[SerializeField] private GameObject plate;
	[SerializeField] private GameObject serifEffectPrefab;
	[SerializeField] private HomeColliderOverride homeColliderOverride;

	// プロパティ

	private GameObject serifSpawn;
	private BoxCollider gudeCollider;

	/// <summary>
	/// Set when a line is shown by LotSerif or TapDictionarySerif; while true, LotSerif on the home
	/// screen and TapDictionarySerif both refuse to show another line.
	/// </summary>
	public bool IsDisplaySerif;

	// 内部変数

	private HomeMoveController mHomeMoveController;
	private GameObject mPivot;
	private UISprite mGudeSprite;
	private GameObject mStartFeverSign;
	/// <summary>
	/// Set by SetTutorialMotion so Update loops the tutorial idle; the next Tap clears it and
	/// resets the pivot rotation.
	/// </summary>
	private bool bTutorialMotion;
	/// <summary>
	/// Becomes true when a line starts its talk animation; Tap clears it once that animation stops,
	/// and while it is true Update does not advance the voice timer.
	/// </summary>
	private bool talkinggudetama; // ぐでたまがしゃべっているかどうか
	/// <summary>
	/// Tap counter used only in tutorial mode; read through GetTSceneTapNum and cleared by
	/// InitTSceneTapNum.
	/// </summary>
	private int tSceneTapnum;
	/// <summary>
	/// While true, Update does not restart the idle animation, so the press animation is not
	/// overwritten.
	/// </summary>
	private bool bIsPress;

	// 実体 Prefab

	private SerifSmoke mSerifSmokeObject;
	private GameObject mSmokePrefab;
	private Transform mSmokeParent;

	// アクセッサ
	private HomeMoveController homeMoveController
	{
		get
		{
			if( mHomeMoveController == null ){
				// Looked up lazily under the scene root by child name and cached; Tap uses it to
				// ignore taps while the home screen is being swiped.
				mHomeMoveController = SceneManager.Search().sceneRoot.transform.FindChild ("MoveController").GetComponent<HomeMoveController>();
			}
			return mHomeMoveController;
		}
	}

	private GameObject pivot
	{
		get
		{
			if( mPivot == null ){
				// Pivot is a child of the anim control object, so this must not be read before
				// tableGudetamaAnimControlObj is set in Init.
				mPivot = tableGudetamaAnimControlObj.transform.FindChild ("Pivot").gameObject;
			}
			return mPivot;
		}
	}

	private UISprite gudeSprite
	{
		get
		{
			if( mGudeSprite == null ){
				mGudeSprite = pivot.transform.FindChild ("Sprite1").GetComponent<UISprite>();
			}
			return mGudeSprite;
		}
	}

	private GameObject startFeverSign
	{
		get
		{
			if( mStartFeverSign == null ){
				mStartFeverSign = transform.FindChild ("StartFeverSign").gameObject;
			}
			return mStartFeverSign;
		}
	}

	#endregion

	#region method

	// タップ中かどうか
	public bool IsTapping ()
	{
		// Asks the override whenever one is assigned; with no override it reports not tapping.
		if( homeColliderOverride != null ){
			// The override is switched on for 0.2 seconds by each home or fever tap, so this
			// reports true for a short time after every tap.
			return homeColliderOverride.IsOverriding ();
		}
		return false;
	}

	public void Init (
		s_egg.Record tableEgg,
		bool isHome,
		bool isFerver = false,
		bool isTutrial = false)
	{
		// Mode flags are stored before the null check, so they are set even when the table is
		// hidden.
		bIsTutrial = isTutrial;
		bIsHome = isHome;
		bIsFerver = isFerver;

		if (tableEgg == null)
		{
			// A null record hides the whole object and skips the rest of setup, so isInitialized
			// stays false and Update does nothing.
			this.gameObject.SetActive(false);
			return;
		}

		mEgg = tableEgg;

		IsDisplaySerif = false;

		if (bIsFerver)
		{
			// Fever multipliers start from the constants FEVER_TAP_GP_RATE and id 8, and are replaced
			// only by a positive event value.
			mFeverTapGPRate = StaticDataLoader.GetConstantById ((int)Constants.eConstants.FEVER_TAP_GP_RATE);
			// Fever rates are computed only when Init is told it is fever mode; otherwise both
			// stay at their initial value of 1.
			EventServer.EventInfo feverEvent = EventServer.GetEnableEventInfo ( EventServer.eCategory.FEVER_TIME_TAP_GP );
			if( feverEvent != null ){
				if( feverEvent.mUnionInt > 0 ){
					mFeverTapGPRate = feverEvent.mUnionInt;
				}
				feverEvent = null;
			}

			mFeverVoiceGPRate = StaticDataLoader.GetConstantById (8);
			feverEvent = EventServer.GetEnableEventInfo ( EventServer.eCategory.FEVER_TIME_VOICE_GP );
			if (feverEvent != null)
			{
				if (feverEvent.mUnionInt > 0)
				{
					mFeverVoiceGPRate = feverEvent.mUnionInt;
				}
				feverEvent = null;
			}
		}

		// 卵のプレハブをロードする
		var obj = ABLoader.Load<GameObject> (ASSET_BUNDLE_GUDETAMA_ADULT_PATH, ASSET_BUNDLE_GUDETAMA_ADULT_NAME);
		// 初期化で生成
		if (tableGudetamaAnimControlObj == null) {
			tableGudetamaAnimControlObj = obj.GetComponent<GudeAdultAnimControl>();
		}
		// 画像
		gudeSprite.gameObject.layer = this.gameObject.layer;
		gudeSprite.transform.localPosition = new Vector3((float)tableEgg.offset_x, (float)tableEgg.offset_y, 0.0f);
		// Sprite name uses the image id padded to three digits, e.g. image_id 7 gives "Chara_007";
		// the atlas is then found by that name.
		gudeSprite.spriteName = "Chara_" + tableEgg.image_id.ToString("D3");
		gudeSprite.atlas = globalObject.atlases.GetContainAtlas (gudeSprite.spriteName);

		// 親にする
		tableGudetamaAnimControlObj.transform.parent = transform;
		tableGudetamaAnimControlObj.transform.localScale = Vector3.one;
		tableGudetamaAnimControlObj.transform.localPosition = Vector3.zero;
		
		gudetamaAnimations = tableGudetamaAnimControlObj.GetComponent<Animation>();

		tapAnimKey = GUDETAMA_TAP_ANIM + mEgg.anim_id.ToString("D2");
		tapAnimSmallKey = GUDETAMA_TAP_ANIM_SMALL;

		serifSpawn = transform.FindChild ("SerifSpawn").gameObject;

		gudeCollider = gudeSprite.gameObject.GetComponent<BoxCollider> ();
		gudeSprite.gameObject.GetComponent<GudetamaSprite> ().Init (this);
		// ホームのぐでたまなら当たり判定を有効に。
		if( isHome || isFerver )
		{
			gudeCollider.enabled  = true;
		}
		else
		{
			gudeCollider.enabled = false;
		}

		SetColliderSize(mEgg);
		SetPlate();

		// The coin pool exists only in home or fever mode, which matches the only branch of Tap
		// that calls TabGPProcess.
		if( bIsHome || bIsFerver )
		{
			getCoinPool = Pool.GetObjectPool(coinPrefab);
			getCoinPool.prepareCount = 20;
		}

		// Every clip under the Resources "Egg" folder is registered under its own name, which is
		// how the string keys passed to Play resolve.
		AnimationClip[] clips = Resources.LoadAll<AnimationClip>(GUDETAMA_ANIM_PATH);
		foreach (var clip in clips)
		{
			gudetamaAnimations.AddClip(clip, clip.name);
		}

		talkinggudetama = false;

		gudetamaAnimations.Play(tapAnimSmallKey);

		// コイン発生場所初期化
		emitterRects = new EmitterRect[EMITTER_MAX];
		GameObject emitters = null;
		string prefabPath = null;
		// Emitter layout follows egg size; any size outside SMALL, MEDIUM and LARGE uses the
		// largest layout.
		switch (mEgg.size)
		{
			case (int)Constants.eEggSize.SMALL: prefabPath = "Scenes/Home/SEmitters"; break;
			case (int)Constants.eEggSize.MEDIUM: prefabPath = "Scenes/Home/MEmitters"; break;
			case (int)Constants.eEggSize.LARGE: prefabPath = "Scenes/Home/LEmitters"; break;
			default: prefabPath = "Scenes/Home/LLEmitters"; break;
		}
		emitters = GL3UIUtility.LoadPrefab (prefabPath, transform, "Eitters");
		emitters.transform.localScale = Vector3.one;
		
		for( int i = 0; i < emitters.transform.childCount; ++i ){
			UISprite sprite = emitters.transform.GetChild(i).GetComponent<UISprite>();
			
			if( sprite == null ){continue;}
			// コイン発生場所を格納
			emitterRects[i] = new EmitterRect();
			
			// Arguments go in as left, bottom, right, top, but Set takes bottom, left, top, right,
			// so bottom and top hold the x extent and left and right hold the y extent;
			// TabGPProcess reads them the same way.
			emitterRects[i].Set(
				sprite.transform.localPosition.x + sprite.localCorners[0].x,		// left
				sprite.transform.localPosition.y + sprite.localCorners[0].y,		// bottom
				sprite.transform.localPosition.x + sprite.localCorners[2].x,		// right
				sprite.transform.localPosition.y + sprite.localCorners[2].y		// top
			);
		}

		// Starts the voice delay table from its first record and draws the first delay.
		mVoiceLotIndex = 0;
		bIsPress = false;
		SetNextVoiceSecond();
		
		InitTSceneTapNum();
		
		isInitialized = true;

		globalObject.soundManager.SetEggSerifVoice (mEgg.egg_id, false);
	}

	public void ChangeGudetamaSprite(int egg_id)
	{
		// The local record shadows the field, so mEgg, the collider size and the tap animation key
		// keep the values Init gave them; only the sprite changes.
		s_egg.Record mEgg = StaticDataLoader.GetEggDataById(egg_id);
		// 画像
		gudeSprite.transform.localPosition = new Vector3(mEgg.offset_x, mEgg.offset_y, 0.0f);
		gudeSprite.spriteName = "Chara_" + mEgg.image_id.ToString("D3");
		gudeSprite.atlas = globalObject.atlases.GetContainAtlas (gudeSprite.spriteName);
		
		gudetamaAnimations.Play(tapAnimSmallKey);
	}

	// フィールド
	Pool getCoinPool;
	bool isInitialized;

	bool bIsTutrial;
	bool bIsHome;
	bool bIsFerver;

	float mCurrVoiceLotSecond;
	float mTargetVoiceLotSecond;
	int mVoiceLotIndex;       //	ボイステーブルのインデックス


	// 次の発音タイミングをセットする
	private void SetNextVoiceSecond ()
	{
		// Draws a delay between the record's min and max; with integer Random.Range the max is
		// exclusive. The index then moves on but sticks at the last record, so with three records
		// the indices used are 0, 1, 2, 2, and so on.
		s_tap_voice_second.Record tableRecord = StaticDataLoader.s_TapVoiceSecond.records[mVoiceLotIndex];
		int laterTime = UnityEngine.Random.Range(tableRecord.min, tableRecord.max);
		mTargetVoiceLotSecond = (float)laterTime;
		
		mCurrVoiceLotSecond = 0.0f;
		mVoiceLotIndex++;
		if (mVoiceLotIndex >= StaticDataLoader.s_TapVoiceSecond.records.Length)
		{
			mVoiceLotIndex = StaticDataLoader.s_TapVoiceSecond.records.Length - 1;
		}
	}

	public void SetDiscoverd(bool flag)
	{
		if(flag == true)
		{
			gudeSprite.color = Color.white;
		}
		else
		{
			gudeSprite.color = Color.black;
		}
	}

	public void OnActiveBG(bool flag)
	{
		transform.FindChild("BG").gameObject.SetActive(flag);
	}

	public void StartFeverTime()
	{
		startFeverSign.SetActive (true);

		globalObject.user.isFeverFlag = true;
		globalObject.user.Save();	// セーブする
		
		SceneManager.Search().ChangeSceneWithAnimation("Ferver");
	}

	public void SetTutorialMotion() {
		bTutorialMotion = true;
		gudetamaAnimations.Play (GUDETAMA_TUTORIAL_ANIM_IDLE);
	}

	private void Update()
	{
		if (isInitialized)
		{
			var animation = gudetamaAnimations;
			// Restarts the idle loop whenever nothing is playing, unless a press is held; the
			// tutorial idle is used while bTutorialMotion is set.
			if (animation && !animation.isPlaying && !bIsPress)
			{
				if( bTutorialMotion ){
					animation.Play(GUDETAMA_TUTORIAL_ANIM_IDLE);
				}else{
					animation.Play(GUDETAMA_TAP_ANIM_IDLE);
				}
			}

			if( IsTapping() ){
				if( talkinggudetama == false ){				// セリフ喋ってないときは短時間で
					// The voice timer counts only time spent tapping while no line is being
					// spoken; Tap compares it with the drawn target.
					mCurrVoiceLotSecond += Time.deltaTime;
				}
			}else{
				// タッチ終了時にセリフロット時間加算を初期化、ボイステーブルの先頭に戻す
				if (mCurrVoiceLotSecond > 0.0f)
				{
					// SetNextVoiceSecond sets the timer back to zero, so this reset runs once per
					// release, not every frame.
					mVoiceLotIndex = 0;
					SetNextVoiceSecond();
				}
			}

			// The smoke line check runs only on the home screen outside the tutorial.
			if (bIsHome && !bIsTutrial)
			{
				// けむりセリフ判定
				CreateSmokeSerifCheck ();
			}
		}
	}

	public void SoySoucePororing()
	{
		// Shows the soy sauce only if it is hidden, so repeat calls do not restart its appearance.
		if (!mSoySouce.gameObject.activeSelf)
		{
			mSoySouce.gameObject.SetActive(true);
			mSoySouce.Appear(bIsFerver);
		}
	}

	public bool IsSoySoucePororing()
	{
		return mSoySouce.gameObject.activeSelf;
	}
	
	//	GPを獲得したときのパーティクルを生成
	private void TabGPProcess()
	{
		// The pool may return null, in which case no coin is shown.
		var coin = getCoinPool.GetInstance(this.transform);
		if (coin == null)
		{
			return;
		}
		
		// 開始地点をランダムに決める
		var rand = Random.Range(0, EMITTER_MAX);
		var emitter = emitterRects[rand];
		coin.transform.localPosition = new Vector3(
			Random.Range(emitter.bottom, emitter.top),
			Random.Range(emitter.left, emitter.right),
			0.0f);
		
		var coinView = coin.GetComponent<GetCoin>();
		coinView.Init();
	}

	/// <summary>
	/// Per-call multipliers: event rates are set again to 1, or to a positive event value, on each
	/// award; fever rates are fixed in Init.
	/// </summary>
	int EventTapGPRate = 1;
	int mEventVoiceGPRate = 1;

	int mFeverTapGPRate = 1;
	int mFeverVoiceGPRate = 1;

	private GameObject smokePrefab {
		get
		{
			if( mSmokePrefab == null ){
				mSmokePrefab = Resources.Load ("Scenes/Home/SerifSmoke") as GameObject;
			}
			return mSmokePrefab;
		}
	}

	private Transform smokeParent 
	{
		get
		{
			if( mSmokeParent == null ){
				mSmokeParent = transform.FindChild("SerifSmokeObject");
			}
			return mSmokeParent;
		}
	}

	public int GetTSceneTapNum()
	{
		return tSceneTapnum;
	}
	
	public void InitTSceneTapNum()
	{
		tSceneTapnum = 0;
	}

	/// <summary>
	/// Off the home screen the random and display checks are skipped and a line is always
	/// attempted; on the home screen it needs not-tutorial, no line already shown, and a passing
	/// random check.
	/// </summary>
	bool LotSerif()
	{
		// セリフを言える条件を満たしているとき
		if( ( ( bIsTutrial == false &&
		        IsDisplaySerif == false && 
		        GDUtillity.IsCanSaySerifRandom( mEgg ) == true ) || 
		    ( bIsHome == false ) ) )
		{
			// セリフを生成
			if( SaySerif( bIsFerver ) == true ){
				IsDisplaySerif = true;
			
				// The soy sauce can appear only outside fever, and only together with a line that
				// was actually shown.
				if (!bIsFerver && GDUtillity.IsCanSoySaucePororiRandom( mEgg ) == true) 
				{
					SoySoucePororing();
				}
				
				var animation = gudetamaAnimations;
				if( animation != null ){
					// Stops whatever is playing so the talk animation starts at once;
					// talkinggudetama then keeps Tap from drawing another line until it ends.
					animation.Stop ();
					animation.Play(tapAnimKey);
					talkinggudetama = true;
				}

				return true;
			}else{
				IsDisplaySerif = false;
				return false;
			}

		}

		return false;
	}

	public void Press (bool isPress)
	{
		// The flag is kept for both press and release, but the press animation starts only on
		// press; the idle loop in Update resumes after release.
		bIsPress = isPress;

		if( isPress ){
			gudetamaAnimations.Play(GUDETAMA_PRESS_ANIM);
		}
	}
	
	public void OnDragOut( ) {
		// Clears the press state when the pointer leaves, so Update can return to the idle loop.
		bIsPress = false;
	}

	// タッチしたら呼ばれる
	public void Tap()
	{
		// スワイプ中はタップ不可
		if( bIsFerver == false && homeMoveController.IsSwiping() )
		{
			return;
		}

		if( bTutorialMotion ){
			bTutorialMotion = false;
			pivot.transform.localRotation = Quaternion.Euler( Vector3.zero );
		}

		// チュートリアルの場合
		if( bIsTutrial ){
			tSceneTapnum++;
		}

		// 喋っているかどうか
		var animation = gudetamaAnimations;
		if( talkinggudetama ){
			// Talking lasts only as long as the talk animation keeps playing; once it ends, this
			// tap can draw a line again.
			talkinggudetama = animation.IsPlaying( tapAnimKey );
		}

		// しゃべってないぽ
		if( talkinggudetama == false ){
			// セリフをしゃべったか
			bool isSayedSerif = false;

			// 時間に達した場合、フラグ判定で確率的にセリフを生成する。生成時は小タップアニメすなわち待機モーションに戻らないようにする
			if( mCurrVoiceLotSecond >= mTargetVoiceLotSecond )
			{
				if( LotSerif() == true ){
					isSayedSerif = true;
				}
				SetNextVoiceSecond();
			}

			// 一定時間経過したかボタンタップの初回時で、かつセリフを言わなかったら
			if( isSayedSerif == false ){
				if (animation)
				{
					animation.Stop();
					animation.Play(tapAnimSmallKey);
				}
			}

		}

		// ホームかフィーバーなら
		if( bIsHome || bIsFerver ){
			// ホームコライダーが有効でないなら
			if( homeColliderOverride != null && homeColliderOverride.IsOverriding() == false ){
				// Each home or fever tap holds the override for 0.2 seconds, which is what
				// IsTapping reports.
				homeColliderOverride.Override( 0.2f );
			}

			// タップカウントを加算
			tapNum++;

			s_get_GP.Record gpGudeEggRecord = StaticDataLoader.GetGp();
			
			if( GDUtillity.IsNowFeverTime() ){
				globalObject.soundManager.PlaySE(SoundManager.eSEName.eategg_get_point.ToString());
				// During fever, tap GP is multiplied by the fever rate set in Init; otherwise by
				// the TAP_GP event value, or 1.
				globalObject.user.AddGP( gpGudeEggRecord.tap_gp * mFeverTapGPRate, true, 0.0f, 0.3f, 35 );			
			}else{
				// 卵を乗せる＆ら抜き卵
				if (Random.Range(0, 100) <= 50) {
					globalObject.soundManager.PlaySE(SoundManager.eSEName.put_egg.ToString());
				} else {
					globalObject.soundManager.PlaySE(SoundManager.eSEName.tap_nisetama.ToString());
				}

				EventTapGPRate = 1;
				EventServer.EventInfo eventinfo = EventServer.GetEnableEventInfo ( EventServer.eCategory.TAP_GP );
				if( eventinfo != null ){
					if( eventinfo.mUnionInt > 0 ){
						EventTapGPRate = eventinfo.mUnionInt;
					}
				}
				globalObject.user.AddGP( gpGudeEggRecord.tap_gp * EventTapGPRate, true, 0.0f, 0.3f, 35 );			
			}

			TabGPProcess();
		}
	}

	//	GPではなくセリフボーナスを発生させる。手動
	public bool SaySerif( bool normalOnly = false )
	{
		// Manual line: calls CreateSerifEffect without smoke; normalOnly is passed through to the
		// random line lookup.
		return CreateSerifEffect( mEgg, false, normalOnly );
	}
	
	public void SetColliderSize(s_egg.Record egg)
	{
		// Sets the tap area and the line spawn point for each egg size; the largest size falls to
		// default and keeps whatever collider the prefab has.
		switch (egg.size)
		{
		case (int)Constants.eEggSize.SMALL:	// 小
			gudeCollider.center = new Vector3(0, 90, 0);
			gudeCollider.size = new Vector3(240, 180, 1);
			serifSpawn.transform.localPosition = new Vector3(0, 37, 0);
			break;
		case (int)Constants.eEggSize.MEDIUM: // 中
			gudeCollider.center = new Vector3(0, 115, 0);
			gudeCollider.size = new Vector3(300, 230, 1);
			serifSpawn.transform.localPosition = new Vector3(20, 62, 0);
			break;
		case (int)Constants.eEggSize.LARGE: // 大
			gudeCollider.center = new Vector3(0, 170, 0);
			gudeCollider.size = new Vector3(300, 340, 1);
			serifSpawn.transform.localPosition = new Vector3(50, 188, 0);
			break;
		default://特大
			break;
		}
	}

	private void SetPlate()
	{
		// The plate is shown only when the egg record's dish value is 1.
		plate.SetActive(mEgg.dish.Equals(1));
	}

	//	セリフのエフェクトを生成する
	private bool CreateSerifEffect (s_egg.Record egg, bool is_smoke = false, bool normalOnly = false)
	{
		// セリフを取得
		int serif = 0;
		// 浮き出しセリフ取得
		serif = GDUtillity.GetRandomSerif( egg, is_smoke, normalOnly );

		// A lookup that returns zero or less means no line, and nothing is created.
		if( serif <= 0 ){
			return false;
		}

		// レアセリフを取得したけど、キッチンツールを持ってない時は通常セリフを検索
		s_item_lists.Record itemRecord = StaticDataLoader.GetItemDataByEffectId((int)Constants.eItemEffectType.OPEN_RARE_SERIF);
		// A unique rare line is replaced by the unique line when the user lacks the cook item that
		// unlocks rare lines.
		if( ( globalObject.user.cookItemIds.Contains( itemRecord.id ) == false ) && 
		   ( serif == egg.unique_rare_voice )){
			serif = egg.unique_voice;
		}

		// エフェクト生成
		var effect = (GameObject)Instantiate(serifEffectPrefab);
		effect.transform.parent = serifSpawn.transform;
		effect.transform.localScale = Vector3.one;

		// とくていセリフを取得した場合
		if( ( serif == egg.unique_voice || serif == egg.unique_rare_voice ) ){

			// ボーナスセリフの場合、全グデではないならセリフストップしてわたす

			if (globalObject.userDictionary.dicAdults.ContainsKey (egg.egg_id) == false) {
				return true;
			}

			// The first time a unique line is heard, it is recorded, counted toward the line
			// achievement, and shown in a popup instead of the effect; later times only play the
			// effect.
			if (!globalObject.userDictionary.IsSayIdentitySerif (egg.egg_id, serif)) {
				
				globalObject.userDictionary.SetIsSayIdentitySerif (egg.egg_id, serif);

				globalObject.userAchievement.Add (Constants.eAchievementType.SERIF_COMP, serif, true);
				
				// 隠しグデカップボトル発見チェック＆ポップアップ準備
				globalObject.userAchievement.lockSecretGudeRecipe.CheckPopupAnnounceIds();
				globalObject.userAnnounce.SetAnnounceItems();
				
				var popup = Resources.Load<PopupGetIdentitySerif>( "Panels/PopupGetIdentitySerif" ).OpenByChildAndGetInstance();
				popup.GetComponent<PopupGetIdentitySerif>().Init(egg, serif);
			} else {
				// エフェクト再生
				effect.GetComponent<EggSerif>().Init(serif);
			}

			// ボーナスGP
			s_get_GP.Record gpGudeEggRecord = StaticDataLoader.GetGp();

			if( GDUtillity.IsNowFeverTime() ){
				// Unique lines award sp_voice_gp, and normal lines award voice_gp, each using the
				// fever rate during fever or else the VOICE_GP event rate.
				globalObject.user.AddGP( gpGudeEggRecord.sp_voice_gp * mFeverVoiceGPRate, true, -60.0f, 1.0f, 35 );
			}else{
				mEventVoiceGPRate = 1;
				EventServer.EventInfo eventinfo = EventServer.GetEnableEventInfo ( EventServer.eCategory.VOICE_GP );
				if( eventinfo != null ){
					if( eventinfo.mUnionInt > 0 ){
						mEventVoiceGPRate = eventinfo.mUnionInt;
					}
				}
				globalObject.user.AddGP( gpGudeEggRecord.sp_voice_gp * mEventVoiceGPRate, true, -60.0f, 1.0f, 35 );
			}
		}else {

			// エフェクト再生
			effect.GetComponent<EggSerif>().Init(serif);

			// ボーナスGP
			s_get_GP.Record gpGudeEggRecord = StaticDataLoader.GetGp();

			if( GDUtillity.IsNowFeverTime() ){			
				globalObject.user.AddGP( gpGudeEggRecord.voice_gp * mFeverVoiceGPRate, true, -60.0f, 1.0f, 40 );
			}else{
				mEventVoiceGPRate = 1;
				EventServer.EventInfo eventinfo = EventServer.GetEnableEventInfo ( EventServer.eCategory.VOICE_GP );
				if( eventinfo != null ){
					if( eventinfo.mUnionInt > 0 ){
						mEventVoiceGPRate = eventinfo.mUnionInt;
					}
				}
				globalObject.user.AddGP( gpGudeEggRecord.voice_gp * mEventVoiceGPRate, true, -60.0f, 1.0f, 40 );
			}
		}
		return true;
	}

	public void TapDictionarySerif (int serif_id) {
		// A dictionary line is refused while one is shown, and on the home screen only lines
		// already heard can be replayed.
		if (IsDisplaySerif) {
			return;
		}
		if (bIsHome && !globalObject.userDictionary.IsSayIdentitySerif (mEgg.egg_id, serif_id)) {
			return;
		}
		
		IsDisplaySerif = true;
		
		var effect = (GameObject)Instantiate(serifEffectPrefab);
		effect.transform.parent = serifSpawn.transform;
		effect.transform.localScale = Vector3.one;
		
		// エフェクト再生
		effect.GetComponent<EggSerif>().Init(serif_id);
	}

	private void CreateSmoke()
	{
		// At most one smoke object exists at a time; later calls do nothing while it is alive.
		if( mSerifSmokeObject != null )return;
		GameObject smokeObject = (GameObject)Instantiate( smokePrefab );
		smokeObject.transform.parent = smokeParent;
		smokeObject.transform.localScale = Vector3.one;
		smokeObject.transform.localPosition = Vector3.zero;
		mSerifSmokeObject = smokeObject.GetComponent<SerifSmoke>();
	}

	private void CreateSmokeSerifCheck()
	{
		// An existing smoke object is only hidden during fever and shown otherwise; none is
		// created while one exists.
		if( mSerifSmokeObject != null ){
			if( GDUtillity.IsNowFeverTime() ){
				mSerifSmokeObject.gameObject.SetActive (false);
			}else{
				mSerifSmokeObject.gameObject.SetActive (true);
			}
			return;
		}
		// A new smoke object is created only when the user's smoke count is positive, and it is
		// given this table through Init.
		int count = globalObject.user.GetTimeAdventSmokeCount();
		if( mSerifSmokeObject == null && count > 0)
		{
			CreateSmoke ();
			mSerifSmokeObject.Init (this);
			mSerifSmokeObject.gameObject.SetActive (true);
		}
	}

	public void DestroySerifSmoke()
	{
		if( mSerifSmokeObject == null )return;

		// Finish is called before the object is destroyed, and the field is cleared first so the
		// next check can create a new one.
		mSerifSmokeObject.Finish ();

		GameObject itemObject = mSerifSmokeObject.gameObject;
		mSerifSmokeObject = null;
		
		Destroy( itemObject );
	}
	
	public void SetGudeColliderEnable(bool flag)
	{
		gudeCollider.enabled = flag;

		// Changing the collider state also resets the tap override.
		homeColliderOverride.Reset ();
	}

	/// <summary>
	/// エミッターの範囲
	/// </summary>
	[System.Serializable]
	private class EmitterRect
	{
		public float bottom;
		public float left;
		public float top;
		public float right;

		public void Set( float _bottom, float _left, float _top, float _right)
		{
			bottom = _bottom;
			left = _left;
			top = _top;
			right = _right;
		}
	}

	#endregion
}

//################/########################################################################################
//################/   GUDETAMA_COIN	コインの演出
//################/########################################################################################

public class GetCoin : GMonoBehaviour
{
	#region field
	/// <summary>
	/// Current alpha; it stays at 1 until the last 0.15 seconds of the coin's life.
	/// </summary>
	private float colorTranspency;

	private UISprite sprite;						// タップすると出てくるコイン
	public UISprite[] SpritePuniMuni;				// タップすると出てくるぷにむに
	private float timeOfDeath;
	#endregion

	#region method
	public void Init()
	{
		transform.localScale = Vector3.one;

		// Children are collected only if the array is null; an empty array from the Inspector is
		// kept as is.
		if( SpritePuniMuni == null ){ SpritePuniMuni = this.GetComponentsInChildren<UISprite>(); }
			
		// まずコインかぷにむにかを選ぶ。
		if( SpritePuniMuni.Length > 0 ){
			// 確率でぷにかむに
			sprite = SpritePuniMuni[Random.Range(0, SpritePuniMuni.Length)];
		}else{Debug.LogError ("ぷにむにのスプライトが見つからないよ！");}

		// Integer Random.Range gives a tilt of -25 to 24 degrees.
		this.transform.localRotation			= Quaternion.Euler (0.0f, 0.0f, Random.Range(-25, 25));
		// 出現させる
		sprite.gameObject.SetActive(true);
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1.0f);
		this.colorTranspency	= 1.0f;

		// Each coin lives 0.3 seconds from Init.
		timeOfDeath	= Time.time + 0.3f;	// コイン全体の寿命
	}

	private void Update()
	{
		float playTime	= timeOfDeath - Time.time;

		// コインの寿命終了の0.15秒前から消していく
		if( playTime < 0.15f)
		{
			// Alpha falls in a straight line over the last 0.15 seconds; with 0.075 seconds left
			// it is 0.5, and it is clamped at 0 after expiry.
			colorTranspency = playTime / 0.15f;
			colorTranspency = colorTranspency > 0.0f ? colorTranspency : 0.0f;
		}

		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, colorTranspency);

		if (Time.time > timeOfDeath)
		{
			// On expiry every variant sprite is hidden and the object deactivated, so the next
			// Init starts clean.
			for( int i = 0; i < SpritePuniMuni.Length; ++i ){
				SpritePuniMuni[i].gameObject.SetActive(false);
			}
			this.gameObject.SetActive(false);
		}
	}
	#endregion
}

//################/########################################################################################
//################/   GUDETAMA_FRESHLY	フレッシュリーの演出
//################/########################################################################################
public class GetFreshly : GMonoBehaviour
{
	#region method
	/// <summary>
	/// Plays the finish sound effect; no caller is shown in this class.
	/// </summary>
	private void PlayFreshlyAnimSE()
	{
		globalObject.soundManager.PlaySE(SoundManager.eSEName.Finish_Now.ToString());
	}
	#endregion
}
//################/########################################################################################
//################/   GUDETAMA_ANIM_CONTROL	アニメーション制御
//################/########################################################################################
public class GudeAdultAnimControl : GMonoBehaviour
{
	#region 変数
	[SerializeField] public int AnimNumber;
	[SerializeField] public int AnimSmallNumber;
	#endregion
	
	#region Method
	/// <summary>
	/// Start and Update have empty bodies.
	/// </summary>
	void Start ()
	{
	}
	
	void Update () {
	}
	
	// 下に落とすSE
	private void PlayFallSE()
	{
		globalObject.soundManager.PlaySE(SoundManager.eSEName.egg_fall.ToString());
	}
	
	// 原型出現後のSE
	private void PlayPutSE()
	{
		globalObject.soundManager.PlaySE(SoundManager.eSEName.put_egg.ToString());
	}
	#endregion
}
//################/########################################################################################
//################/   GUDETAMA_SPRITE	ぐでたまスプライト
//################/########################################################################################
public class GudetamaSprite : MonoBehaviour
{
	#region フィールド
	/// <summary>
	/// Set once by GameEggTable.Init; every input callback below forwards to it.
	/// </summary>
	private GameEggTable mGameEggTable;
	#endregion

	#region メソッド
	public void Init(GameEggTable gameEggTable)
	{
		mGameEggTable = gameEggTable;
	}

	// 押下されたら呼ばれる
	void OnClick ()
	{
		// A click counts as a tap, while press and drag-out only drive the press animation state.
		mGameEggTable.Tap();
	}

	void OnPress (bool isPress)
	{
		mGameEggTable.Press (isPress);
	}
	
	
	void OnDragOut ()
	{
		mGameEggTable.OnDragOut ();
	}
	#endregion
}
/// <summary>
/// Home scene root: a small state machine waits for global standby, initialises the header and home
/// state, then marks the scene loaded.
/// </summary>
public class SceneHome : GMonoBehaviour
{
	#region define 
	private const string PATH_KITCHEN_MANAGER = @"Kitchen/Camera(00)Main/2DOpacity/Panel(00)Main/KitchenManager";
	private const string PATH_SUB_COOKWARE_MANAGER = @"Kitchen/Camera(00)Main/2DOpacity/Panel(00)Main/KitchenManager/Panel/SubCookWares";
	// 状態 ---------------------------------
	enum eState {
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}
	
	#endregion 
	
	#region フィールド
	// 状態 ---------------------------------
	
	private eState state;

	private bool isLoaded;

	private bool isChanged;

	// === プロパティ ======================
	
	public bool IsLoaded {
		// Setting true sends AnnounceLoaded and OnSceneLoaded to this GameObject before the flag
		// is stored.
		set {
			if (value) {
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
		get { return isLoaded; }
	}
	
	public bool IsChanged {
		get { return isChanged; }
	}

	private HomeMoveController mMoveController;

	#endregion
	
	#region メソッド

	public static void Boot()
	{
		SceneManager.Search().ChangeSceneWithAnimation("Home");
	}
	
	public HomeMoveController moveController
	{
		get{
			if( mMoveController == null ){
				mMoveController = transform.FindChild ("MoveController").GetComponent<HomeMoveController>();
			}
			return mMoveController;
		}
	}

	private void Start()
	{
		BackButtonDispatcher.Clear();
		
		HeaderAccessor.headerObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}

	private void Update()
	{
		switch (state) {
		case eState.LOAD:

			// Stays in LOAD until the global object is ready; then the atlases are initialised
			// before SceneInit.
			if (globalObject.IsStandby()) {
				globalObject.atlases.Init ();
				SceneInit ();
				state = eState.FINISHED_LOAD;
			}

			break;

		case eState.FINISHED_LOAD:
			// Loaded is announced one frame after SceneInit, and STANDBY then does nothing.
			state = eState.STANDBY;
			IsLoaded = true;
			break;

		case eState.STANDBY:
			break;
		default:
			Debug.LogError("ありえないステート");
			break;
		}
	}

	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive (false);
		
		// Set once the scene change finishes, and read through IsChanged.
		isChanged = true;
	}
	
	private void OnSceneLoaded()
	{
	}

	// フェードインに必要なのでnull禁止
	private void OnSceneClose()
	{
		// ぐでたまのオブジェクトをタグで検索している。
		GameObject obj = GameObject.FindGameObjectWithTag("Gudetama");
		if (obj != null) {
			GameEggTable gudeObj = obj.GetComponent<GameEggTable>();
			if( gudeObj != null ){
				// Removes the smoke line object before the scene closes.
				gudeObj.DestroySerifSmoke();
			}
		}
		
	}
	
	private void SceneInit() 
	{
		HeaderAccessor.SetActiveAll(true);
		// ユーザーデータにあるヘッダーの情報を適用する。
		globalObject.user.header.Init();

		this.gameObject.GetComponentInChildren<HomeStateManagement>().Init();
		
		//ショートカットPダイアログからの時の落下演出はいらないよ
		if (globalObject.user.unReceivePresentId.Count > 0) {
			globalObject.user.unReceivePresentId.Clear();
		}
	}

	#endregion
}


/// <summary>
/// 醤油座布団の当たり判定を専用のオブジェクトで行うための
/// </summary>
public class SoySauceColliderOverride : MonoBehaviour
{
	[SerializeField]
	private GameObject SoySauceColliderObject;

	[SerializeField]
	private GameObject SoySauceObject;

	private void Update()
	{
		// While the soy sauce is visible, this collider follows the other object's position and
		// enabled state; otherwise it stays off.
		if (SoySauceObject.activeSelf)
		{
			this.collider.enabled = SoySauceColliderObject.collider.enabled;
			this.transform.position = SoySauceColliderObject.transform.position;
		}
		else
		{
			this.collider.enabled = false;
		}

	}

	private void OnClick()
	{
		// Forwards clicks received on this collider to the other object's OnClick handlers.
		SoySauceColliderObject.SendMessage("OnClick");
	}
}
