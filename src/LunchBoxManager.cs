/*
 * Runs the lunch box arranging screen. It builds selectable icons from master records and the
 * user's unlock data, and spawns food pieces by cloning hidden template objects kept in a capped
 * cache. The player can drag, scale, rotate and bin those pieces, and the arrangement is saved to
 * and restored from the current record or from named slots. Placed pieces live in a list kept in
 * ascending depth order, and that order decides which piece draws on top. Press callbacks from
 * icons, pieces and the operation button write shared state (the selected piece, isMoving, the
 * grab snapshot), and Update reads that state each frame to move or transform the selection.
 * Placements, moves, bin drops and box changes push undo commands; Init must run before use and
 * Finish saves and clears the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LunchBoxManager : GMonoBehaviour
{

	// 給餌スプライト・アトラス関係
	private const string FOOD_OBJECT_PREFAB_PATH = "Scenes/LunchBox/FoodObject";  							// 給餌オブジェクト.
	private const string FOOD_SPRITE_PREFAB_PATH = "Scenes/LunchBox/FoodSprite";  							// 給餌スプライト.
	private const string FOOD_ICON_PREFAB_PATH = "Scenes/LunchBox/FoodIcon";      							// えさアイコン.
	private const string BOX_ICON_PREFAB_PATH = "Scenes/LunchBox/BoxIcon";        							// 弁当箱アイコン.
	
	public const string FOOD_ATLAS_PATH = "Atlas/LunchBox";													// えさアトラスのパス.
	
	// Scene上の固定オブジェクト.
	private const string GUDE_PANEL =  "GudePanel";															// タマパネル(ぐでたまを選択する画面).
	private const string FOOD_PANEL =  "FoodPanel";															// えささパネル(その他給餌を選択する画面).
	private const string BOX_PANEL =  "BoxPanel";															// はこパネル(弁当箱を選択する画面).
	private const string LUNCHBOX_OBJECT =  "LunchBox";														// 弁当箱の固定オブジェクト.
	private const string OPERATION_BUTTON =  "OperationPanel/Button";										// オペレーションパネルのボタン(給餌の大きさや向きを変える).

	// あそびの設定.
	private const int FOOD_OBJECT_DEPTH_START = 10;															//　給餌詰めるオブジェクトの開始深度
	/// <summary>
	/// Cap on cached source templates. AddFoodObject evicts the oldest template only once the count
	/// exceeds this value, so up to 16 templates can remain cached after an add.
	/// </summary>
	private const int FOOD_OBJECT_CHACHE = 15;																//　給餌詰めるオブジェクトの保存数
	/// <summary>
	/// World-space y range that FoodObjectMoveClip clamps dragged and loaded pieces into; x is
	/// clamped by the camera aspect instead.
	/// </summary>
	private const float UPPER_MOVE_LIMIT_WORLD = 1.0f;														// 給餌をカメラから移動できる上限
	private const float BOTTOM_MOVE_LIMIT_WORLD = -0.63f;													// 給餌をカメラから移動できる下限

	// はみ出しチェック
	public const float DUST_LIMIT_UPPER = 460f; // ジャスト画面下

	// Prefab.
	private GameObject mFoodObjectBase;		// フードオブジェクト.
	private GameObject mFoodObjectSpriteBase;	// フードスプライト.
	private GameObject mFoodIconBase;			// フードアイコン.
	private GameObject mBoxIconBase;			// フードボックスアイコン.

	// 固定オブジェクト.
	private GameObject mFoodObjectSourcesParent;	// フードオブジェクトのプレハブ格納用.
	private GameObject mFoodObjectParent;			// フードオブジェクトのインスタンス化用.
	private GameObject mLunchBox;					// フードオブジェクト収める箱.
	private OperationPanel mOperationPanel;			// 操作パネル.
	private GameObject mOperationPanelButton;		// 操作パネルボタン.
	private Collider mDustboxCollider;				// ぐでたま捨てる箱.
	private LunchBoxDustBox mDustBox;				// ぐでたま捨てる箱スクリプト.
	private FoodPanel mGudePanel;				    //  ぐでたま選択パネル.
	private FoodPanel mFoodPanel;					//  給餌選択パネル.
	private FoodPanel mBoxPanel;					//  弁当箱オブジェクト選択パネル.
	private CaptureScreen mCaptureScreen;			//  画面撮影用くん（セーブデータ用）


	// オブジェクト.
	private LinkedList<FoodObject> mFoodObjectSources;	//　フードオブジェクトのリスト
	/// <summary>
	/// Placed piece instances in ascending depth order, as SortFoodObjectsByGetDepth leaves them;
	/// AddFoodObject and Sort treat the last entry as the top-most piece. The hidden templates are
	/// held separately in mFoodObjectSources, oldest first.
	/// </summary>
	private List<FoodObject> mFoodObjects;				//　フードオブジェクトのリスト
	private List<FoodIcon> mFoodIcons;					//　フードアイコンリスト

	private LunchBoxButtonUI mLunchBoxTopUI;			//　弁当箱画面上部UI.
	private GameObject mButtonUI;						//　弁当箱に重なるボタン群UI.
	private LunchBoxLabelObjectCount mLabelObjectCount;	//　給餌数テキスト

	// 開放状態管理.
	private List<UIAtlas> mFoodAtlases;				//　えさ絵用アトラス


	#region メンバ変数
	/// <summary>
	/// Init and Refresh overwrite this from master data using the user's limit id, so a value set
	/// in the inspector does not outlast Init.
	/// </summary>
	[SerializeField]
	private int mFoodObjectLimitNum;    // 給餌可能数

	private int mSelectingBoxId;
	/// <summary>
	/// The piece shown with the operation panel; TouchMove and FoodObjectOperation act only on this
	/// piece.
	/// </summary>
	private FoodObject mSelectingFood;
	/// <summary>
	/// Icon that spawned the piece being dragged; OnPressFoodIcon clears it on release.
	/// </summary>
	private FoodIcon mSelectingIcon;

	/// <summary>
	/// Set by a press on a piece or icon and cleared on release. While it is true, Update calls
	/// TouchMove and further presses on pieces, icons or the operation button are ignored.
	/// </summary>
	public bool isMoving;
	/// <summary>
	/// TouchMove adds the mouse's world-space delta since drag start to the start position, so the
	/// offset between the finger and the piece's centre is kept.
	/// </summary>
	private Vector3 moveStartPosition;
	private Vector3 moveStartMousePosition;

	private LunchBoxUndo mUndo; // アンドゥ用.

	// カーソル状態（アンドゥのほう)
	private int mFoodObjectInstanceNum;						// 給餌オブジェクトのインスタンス個数を記録．

	/// <summary>
	/// Snapshot of the piece taken when it is grabbed. IsMove compares the piece against it, and
	/// the move and delete undo commands receive it as the prior state.
	/// </summary>
	public LunchBoxSaveData.FoodDataRecord mCatchState = new LunchBoxSaveData.FoodDataRecord();							// つかんだ時の対象の状況を保存しておく
	/// <summary>
	/// True from a grab until its release. On a bin drop it decides between recording a delete
	/// command and popping the command already pushed.
	/// </summary>
	public bool  mIsCatch = false; 											// アンドゥ用　つかんだかどうか（つかんだ＆離したでItem移動とする）
	/// <summary>
	/// Checked on release against the released piece, so a move command is recorded only for the
	/// same piece that was grabbed.
	/// </summary>
	public int mCatchInstanceId = 0;										// つかんだ給餌のインスタンスid

	/// <summary>
	/// While false, Save writes nothing.
	/// </summary>
	public bool mIsCanSave = true;											// セーブ可能状態かどうか

	private Vector2 moveStartRect; // ドラッグ開始時の大きさ.
	/// <summary>
	/// While true, FoodObjectOperation scales and rotates the selected piece every frame and Update
	/// runs the overflow check.
	/// </summary>
	private bool IsPressingOperationButton; // 操作パネルボタンを押しているか.

	// セーブデータ.
	public LunchBoxSaveData.Record lunchBoxRecord;
	
	#endregion
	// 一応こんなかんじで。
	private static LunchBoxManager sInstance = null;
	/// <summary>
	/// Returns the instance stored by Init; it is null before Init and after Finish.
	/// </summary>
	public static LunchBoxManager GetInstance(){
		return sInstance;
	}


	#region property
	// フードオブジェクト.
	private GameObject foodObjectBase {
		// Loaded on first access and cached in the backing field. The properties below follow the
		// same pattern, mostly using FindChild paths under this transform.
		get{
			if(mFoodObjectBase == null){
				mFoodObjectBase = Resources.Load (FOOD_OBJECT_PREFAB_PATH) as GameObject;
			}
			return mFoodObjectBase;
		}
	}
	// フードスプライト.
	private GameObject foodObjectSpriteBase {
		get{
			if(mFoodObjectSpriteBase == null){
				mFoodObjectSpriteBase = Resources.Load (FOOD_SPRITE_PREFAB_PATH) as GameObject;
			}
			return mFoodObjectSpriteBase;
		}
	}
	// フードアイコン.
	private GameObject foodIconBase {
		get{
			if(mFoodIconBase == null){
				mFoodIconBase = Resources.Load (FOOD_ICON_PREFAB_PATH) as GameObject;
			}
			return mFoodIconBase;
		}
	}
	// 箱アイコン.
	private GameObject boxIconBase {
		get{
			if(mBoxIconBase == null){
				mBoxIconBase = Resources.Load (BOX_ICON_PREFAB_PATH) as GameObject;
			}
			return mBoxIconBase;
		}
	}
	// マスターデータの持ち場.
	private GameObject foodObjectSourcesParent {
		get{
			if(mFoodObjectSourcesParent == null){
				mFoodObjectSourcesParent = transform.FindChild("FoodObjectSourcesParent").gameObject;
			}
			return mFoodObjectSourcesParent;
		}
	}
	// オブジェクトの持ち場.
	private GameObject foodObjectParent {
		get{
			if(mFoodObjectParent == null){
				mFoodObjectParent = transform.FindChild("FoodObjectParent").gameObject;
			}
			return mFoodObjectParent;
		}
	}
	// 弁当箱オブジェクト
	private GameObject lunchBoxObject
	{
		get {
			if (mLunchBox == null) {
				mLunchBox = transform.FindChild (LUNCHBOX_OBJECT).gameObject;
			}
			return mLunchBox;
		}
	}
	// オペレーションパネル.
	private OperationPanel operationPanel {
		get{
			if(mOperationPanel == null){
				mOperationPanel = transform.FindChild("OperationPanel").gameObject.GetComponent<OperationPanel>();
			}
			return mOperationPanel;
		}
	}
	// オペレーションパネルボタン.
	private GameObject operationPanelButton {
		get{
			if(mOperationPanelButton == null){
				mOperationPanelButton = transform.FindChild(OPERATION_BUTTON).gameObject;
			}
			return mOperationPanelButton;
		}
	}
	// ゴミ箱.
	private Collider dustboxCollider {
		get{
			if(mDustboxCollider == null){
				mDustboxCollider = dustBox.GetComponent<Collider>();
			}
			return mDustboxCollider;
		}
	}
	// ゴミ箱.
	public LunchBoxDustBox dustBox {
		get{
			if(mDustBox == null){
				mDustBox = transform.FindChild("DustPanel/Dustbox").GetComponent<LunchBoxDustBox>();
			}
			return mDustBox;
		}
	}
	// ぐでパネル.
	private FoodPanel gudePanel {
		get{
			if(mGudePanel == null){
				mGudePanel = transform.FindChild(GUDE_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mGudePanel;
		}
	}
	// 給餌パネル.
	private FoodPanel foodPanel {
		get{
			if(mFoodPanel == null){
				mFoodPanel = transform.FindChild(FOOD_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mFoodPanel;
		}
	}
	// 箱パネル.
	private FoodPanel boxPanel {
		get{
			if(mBoxPanel == null){
				mBoxPanel = transform.FindChild(BOX_PANEL).gameObject.GetComponent<FoodPanel>();
			}
			return mBoxPanel;
		}
	}
	// 撮影スクリプト
	public CaptureScreen captureScreen {
		get{
			if(mCaptureScreen == null){
				mCaptureScreen = transform.FindChild("CaptureScreen").GetComponent<CaptureScreen>();
			}
			return mCaptureScreen;
		}
	}
	
	// フードオブジェクトリスト.
	private LinkedList<FoodObject> foodObjectSources {
		get{
			if(mFoodObjectSources == null){
				mFoodObjectSources = new LinkedList<FoodObject>();
			}
			return mFoodObjectSources;
		}
	}

	// フードオブジェクトリスト.
	[SerializeField]
	public List<FoodObject> foodObjects
	{
		get{
			if(mFoodObjects == null){
				mFoodObjects = new List<FoodObject>();
			}
			return mFoodObjects;
		}
	}
	// フードアイコンリスト.
	private List<FoodIcon> foodIcons {
		get{
			if(mFoodIcons == null){
				mFoodIcons = new List<FoodIcon>();
			}
			return mFoodIcons;
		}
	}

	// 弁当箱上部UI
	private LunchBoxButtonUI lunchboxTopButtonUI {
		get{
			if(mLunchBoxTopUI == null){
				mLunchBoxTopUI = GetComponentInChildren<LunchBoxButtonUI>();
			}
			return mLunchBoxTopUI;
		}
	}

	// 弁当箱に重なるボタン群UI
	private GameObject buttonUI {
		get{
			if(mButtonUI == null){
				mButtonUI = transform.FindChild("ButtonUIPanel").gameObject;
			}
			return mButtonUI;
		}
	}
	
	/// <summary>
	/// 弁当箱に重なるボタン群UIの表示非表示を変更する、
	/// レシピを見るボタンは表示状態
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void SetActiveLunchBoxUI( bool active )
	{
		// Shows or hides the top buttons, dust box, count label, overlay buttons and undo control
		// together. Hiding the dust box also takes its collider out of raycasts, so OnDragCollider
		// cannot hit it while hidden.
		lunchboxTopButtonUI			.gameObject.SetActive( active );
		dustBox						.gameObject.SetActive( active );
		labelObjectCount			.gameObject.SetActive( active );
		buttonUI					.gameObject.SetActive( active );
		undo						.gameObject.SetActive( active );
	}
	
	// 給餌カウント.
	public LunchBoxLabelObjectCount labelObjectCount {
		get{
			if(mLabelObjectCount == null){
				mLabelObjectCount = transform.FindChild("CountObject").GetComponent<LunchBoxLabelObjectCount>();
			}
			return mLabelObjectCount;
		}
	}

	// アトラスをリソースから読み込む
	private List<UIAtlas> LoadAtlases(string[] nameList ,string path){
		// Loads one atlas per name from the asset bundle path, in order, so entry i of the result
		// belongs to nameList[i]. The first loop only builds the joined name string for the debug
		// log.
		List<UIAtlas> returnList = new List<UIAtlas>();

		string str = string.Empty;
		for ( int index = 0; index < nameList.Length; ++index )
		{
			str += nameList[index] + "\n";
		}
		DebugGDUtility.Log("name list:" + str);
		for( int index = 0 ; index < nameList.Length ; ++index ){
			DebugGDUtility.Log("nameList index:" + index);
			DebugGDUtility.Log("nameList name:" + nameList[index]);
			returnList.Add( ABLoader.Load <UIAtlas>(path , nameList[index]) );
		}

		DebugGDUtility.Log("LoadAtlases end");
		return returnList;
	}

	/// <summary>
	/// えさ絵用アトラス.
	/// </summary>
	private List<UIAtlas> foodAtlases {
		get{
			if(mFoodAtlases == null){
				// Built once: the asset bundle atlases for the lunch box id come first, then every
				// atlas found under FOOD_ATLAS_PATH in Resources is appended. GetContainAtlas
				// searches this combined list, and Finish resets it to null so the next use
				// rebuilds it.
				List<s_ab_atlases.Record> atlases = StaticDataLoader.GetABAtlasNamesById (Constants.eAssetBundleAtlas.AB_ATLAS_ID_LUNCHBOX);
				List< UIAtlas> list = Atlases.LoadAtlases (atlases);
				atlases = null;

				// エラー防止コードとして残しておく
				List<UIAtlas> addList = new List<UIAtlas>(Resources.LoadAll<UIAtlas>(FOOD_ATLAS_PATH));
				list.AddRange (addList);

				mFoodAtlases = list;
			}
			return mFoodAtlases;
		}
	}

	public UIAtlas GetContainAtlas( string spriteName ){
		return Atlases.GetAtlasBySpriteName (spriteName, foodAtlases);
	}

	public int foodObjectLimitNum {
		get{
			return mFoodObjectLimitNum;
		}
	}
	public int selectingBoxId {
		get{
			return mSelectingBoxId;
		}
	}
	
	// アンドゥ用.
	private LunchBoxUndo undo {
		get{
			if(mUndo == null){
				mUndo = GetComponentInChildren<LunchBoxUndo>();
			}
			return mUndo;
		}
	}
	#endregion

	//*マスターデータ追加 フードオブジェクト情報を生成.
	public FoodObject CreateFoodObjectInstance(s_lunchbox_objects.Record data){
		// 追加したものを取れるようにここで生成する.
		GameObject obj = Instantiate( foodObjectBase ) as GameObject;

		// オブジェクトスプライト生成.
		// 最初にリスト化.
		List<UISprite> spriteList = new List<UISprite>();
		// A sprite field holding the text NULL means no sprite, so a record yields zero, one or
		// two sprites, named by index 0 and 1.
		if(data.sprite1 != "NULL"){
			spriteList.Add( CreateFoodSprite( data.sprite1 , 0 ) );
		}
		if(data.sprite2 != "NULL"){
			spriteList.Add( CreateFoodSprite( data.sprite2 , 1 ) );
		}

		// フードオブジェクトスクリプト取得.
        FoodObject foodObject = obj.GetComponent<FoodObject>();

		// フードオブジェクトに情報を格納.
		foodObject.CreateSource(data.id , (eFOOD_TYPE)data.type , (eFOOD_CATEGORY)data.category , data.scale_min / 100f , data.scale_max / 100f , spriteList );
		
		// 親オブジェクト設定＆非表示.
		obj.transform.parent = foodObjectSourcesParent.transform;
		// The template stays inactive under the sources parent and is only cloned by
		// AddFoodObject. Scale limits arrive in percent, so a scale_min of 50 becomes 0.5.
		obj.SetActive(false);

		// 最後にリスト登録.
		foodObjectSources.AddLast( foodObject );
		return foodObject;
	}
	
	//*フードオブジェクトを追加.
	public FoodObject AddFoodObject(int id , Vector2 position ){
		// フードオブジェクト検索.
		FoodObject foodObject = null;
		// Looks in the template cache first, so repeated placements of one id reuse its template
		// instead of rebuilding sprites.
		foreach (FoodObject obj in foodObjectSources) {
			if(obj.mFoodData.id == id){
				foodObject = obj;
				break;
			}
		}
		if(foodObject == null){ // マスター情報探す
			// On a cache miss, the master records are scanned for the id; an id found in neither
			// place makes the method return null.
			s_lunchbox_objects.Record[] records = StaticDataLoader.s_LunchBoxObjects.records;
			foreach(s_lunchbox_objects.Record data in records){
				if(data.id == id){
					// オブジェクトが増えると重くなるのでキャッシュの保存数を超えると削除.
					if(foodObjectSources.Count > FOOD_OBJECT_CHACHE ){
						// The head of the linked list is the oldest template. With 16 cached, one
						// is destroyed to leave 15 and the new template brings it back to 16.
						Destroy (foodObjectSources.First.Value.gameObject);
						foodObjectSources.RemoveFirst();
					}
					foodObject = CreateFoodObjectInstance( data );
					break;
				}
			}
		}

		// フードオブジェクト生成.
		if(foodObject != null){
			// 深度決定.
			int depth = FOOD_OBJECT_DEPTH_START;
			// 置いてあるオブジェクトを取得．
			if (foodObjects.Count > 0) {
				// 一番でかいオブジェクトを取得（深度の大きなものから順に確保しなければいけないため）
				FoodObject maxDepthObj = foodObjects [foodObjects.Count - 1];
				// 置いてあるオブジェクトのマックス値を取得．
				depth = maxDepthObj.GetDepth () + maxDepthObj.GetSpriteNum ();

				// けつが同じものならくっつける
				if(foodObject.mFoodData.type == eFOOD_TYPE.JOIN &&
				   foodObject.mFoodData.type == maxDepthObj.mFoodData.type &&
				   maxDepthObj.mFoodData.id == foodObject.mFoodData.id){
					// A JOIN piece placed directly on a JOIN piece with the same id shares its
					// depth instead of going above it. Example: the top piece has depth 14 and 2
					// sprites, so the new depth is normally 16, but 14 when both pieces join.
					depth = maxDepthObj.GetDepth();
				}
			}

			// 生成する給餌オブジェクト.
			GameObject obj = Instantiate(foodObject.gameObject) as GameObject;
			FoodObject foodObjectInstane = obj.GetComponent<FoodObject>();

			// 親オブジェクト設定＆位置移動＆倍率補正.
			obj.transform.parent = foodObjectParent.transform;
			obj.transform.position = position;
			// Resets scale after reparenting, because FoodObjectParent may be scaled (see
			// SetScale_LunchBoxObject).
			obj.transform.localScale = Vector3.one;
			
			// 情報コピー＆表示.
			foodObjectInstane.Init( foodObject );

			// 初期化作業.
			foodObjectInstane.SetDepth (depth);
			// Appending keeps the list in ascending order, because the chosen depth is at least
			// that of the current last piece.
			foodObjects.Add(foodObjectInstane);

			foodObjectInstane.SetScale(1f);
			foodObjectInstane.SetPosition(position);

			obj.SetActive (true);
			// Pre-increment makes the first piece id 1. Ids are unique within this manager and are
			// used to match a grab with its release.
			foodObjectInstane.mInstanceId = ++mFoodObjectInstanceNum;

			// 給餌後アイコンを自動登録.
			if(foodObject.mFoodData.category == eFOOD_CATEGORY.GUDETAMA){
				// IDを比較して一致したらHave追加
				foreach(FoodIcon icon in foodIcons){
					// Placing a GUDETAMA piece lowers the have count of the first icon with that
					// id; DeleteFoodObject and DeleteAllFoodObject give it back with Add.
					if(icon.foodId == id){
						if( icon.eFoodCategory == eFOOD_CATEGORY.GUDETAMA){
							icon.Sub ();
						}
						break;
					}
				}
			}
			SetGudetamaNumLabel();

			// アンドゥコマンド生成＆保存
			LunchBoxCommand.CreateFoodObject command = new LunchBoxCommand.CreateFoodObject(foodObjectInstane);
			// Every successful add pushes a CreateFoodObject command, including adds made while
			// loading. SetLoadedLunchbox clears the stack afterwards, and OnPressFoodIcon pops the
			// command when the piece is dropped back onto its panel.
			undo.PushCommand(command);
			
			// 戻り値にフードオブジェクトを返す.
			return foodObjectInstane;
		}

		DebugGDUtility.Log("見つかんなかった");
		//IDが合致しないので戻り値なし.
		return null;
	}

	/// <summary>
	/// Refreshes the count label with the number of placed pieces and the current limit; call it
	/// after any add, delete or limit change.
	/// </summary>
	public void SetGudetamaNumLabel(){
		// 給餌数表示更新
		labelObjectCount.SetLabelCount (foodObjects.Count);
		labelObjectCount.SetMax ( foodObjectLimitNum );
	}

	//*オブジェクト情報をだす.
	public FoodObject AddFoodObject( LunchBoxSaveData.FoodDataRecord foodData ){

		// フードオブジェクト生成＋追加.
		FoodObject foodObj = AddFoodObject (foodData.id, Vector2.zero);
		// Adds at the origin first, then applies the saved transform below.
		if(foodObj == null){ // マスターにないIDは読み飛ばす
			return null;
		}
		// BOX外だった場合の位置修正.
		foodObj.SetPosition ( FoodObjectMoveClip (foodData.position));

		// The saved rotation, scale and depth overwrite the defaults that AddFoodObject set, and
		// the saved position was clamped into the movable range first. The saved depth replaces
		// the appended one without resorting the list.
		foodObj.SetRotation(foodData.rotation);
		foodObj.SetScale(foodData.scale);
		foodObj.SetDepth (foodData.depth);

		foodObj.SetIsOut(true); // 画面外のものも呼び出せるように

		return foodObj;
	}

	// 給餌スプライトを生成.
	private UISprite CreateFoodSprite( string spriteName , int index){
		// スプライト生成.
		GameObject obj = Instantiate( foodObjectSpriteBase ) as GameObject;
		UISprite sprite = obj.GetComponent<UISprite>();

		// スプライトを格納.
		sprite.atlas = GetContainAtlas( spriteName );
		sprite.spriteName = spriteName;
		// Sizes the sprite to its native pixel size in the chosen atlas; the returned sprite is
		// still unparented, and CreateSource receives it.
		sprite.MakePixelPerfect();

		// わかりやすい用にスプライト名も再設定しときます.
		obj.name = "FoodSprite" + index;

		return sprite;
	}

	// 給餌オブジェクトの表示深度の最大値を得る.
	private int GetDepthMax(){
		// Scans every placed piece and returns 0, not FOOD_OBJECT_DEPTH_START, when none are
		// placed.
		int depth = 0;
		foreach(FoodObject foodObj in foodObjects){
			if(depth < foodObj.GetDepth() ){
				depth = foodObj.GetDepth();
			}
		}
		return depth;
	}

	// 給餌オブジェクトの表示深度を並び替える
	public void SortFoodObjectsByGetDepth(){

		// sort.
		foodObjects.Sort (
		delegate (FoodObject food1 , FoodObject food2) {
			// Subtracting the depths sorts in ascending order, so the top-most piece ends up last.
			return food1.GetDepth() - food2.GetDepth(); 
		});

		// depth再設定.
		int depth = FOOD_OBJECT_DEPTH_START;

		// Renumbers from 10 and steps by each piece's sprite count. A JOIN piece followed by a
		// piece of the same type at the same depth does not advance the counter. Example: depths
		// 10 (1 sprite), 12 JOIN, 12 JOIN become 10, 11, 11; a final JOIN piece takes the current
		// depth and ends the loop.
		for(int i = 0 ; i < foodObjects.Count ; i++){
			// くっつくタイプの場合、
			if (foodObjects [i].mFoodData.type == eFOOD_TYPE.JOIN) {
				// 前もしくは一番最後のものの型が違っていたら、くっつかないのでスキップしない.
				if( i + 1 == foodObjects.Count ){
					foodObjects[i].SetDepth (depth);
					break;
				} else if (foodObjects [i].mFoodData.type == foodObjects [i + 1].mFoodData.type && foodObjects [i].GetDepth () == foodObjects [i + 1].GetDepth ()) {
					foodObjects[i].SetDepth (depth);
					continue;
				}
			}

			foodObjects[i].SetDepth (depth);
			depth += foodObjects[i].GetSpriteNum();
		}
	}

	private void Sort(FoodObject food){

		// で選択されているもの.
		if(food == mSelectingFood ){
			return;
		}

		// Treats the last entry as the top-most piece, which relies on the ascending order that
		// SortFoodObjectsByGetDepth leaves.
		FoodObject maxDepthObj = foodObjects[foodObjects.Count-1]; // 一番大きいやつがMAX
		// で最も大きいもの.
		if(food == maxDepthObj ){
			return;
		}

		// くっついてるもの同士.(けつが同じだった場合)
		if( food.mFoodData.type == eFOOD_TYPE.JOIN &&
		    food.mFoodData.type == maxDepthObj.mFoodData.type &&
		    food.mFoodData.id == maxDepthObj.mFoodData.id){
			// A JOIN piece with the same id as the top piece takes that piece's depth, so after
			// the sort they stay together at the top.
			food.SetDepth( maxDepthObj.GetDepth());
			SortFoodObjectsByGetDepth();
			return;
		}

		// 最大値.
		food.SetDepth (int.MaxValue);
		// Giving the piece the largest depth makes the sort place it last, and the renumbering
		// then gives it the next free depth above the others.
		SortFoodObjectsByGetDepth();
	}

	public void Refresh(){

		// Reads the limit again for the user's current limit id, for example after buying a higher
		// limit, and updates the label.
		mFoodObjectLimitNum = StaticDataLoader.GetLunchBoxObjectLimitDataByID( globalObject.user.lunchBoxLimitId ).limit;
		SetGudetamaNumLabel();
	}

	//*フードオブジェクトを削除.
	public void DeleteFoodObject( FoodObject food ){
		
		// 給餌後アイコンを自動登録.
		if(food.mFoodData.category == eFOOD_CATEGORY.GUDETAMA) {
			// IDを比較して一致したらHave追加
			foreach (FoodIcon icon in foodIcons) {
				// Gives one use back to the matching GUDETAMA icon. If an icon with that id has a
				// different category, an error is logged and the search continues.
				if(icon.foodId == food.mFoodData.id){
					if( icon.eFoodCategory == eFOOD_CATEGORY.GUDETAMA){
						icon.Add ();
						break;
					}
					Debug.LogError("不正なぐでたまIDです: " + icon.foodId);
				}
			}
		}

		// The piece leaves the list before it is destroyed, and the renumbering then closes the
		// gap. Example: three one-sprite pieces at 10, 11 and 12 with the middle one removed
		// become 10 and 11.
		globalObject.soundManager.PlaySE ("Tap_Balloon");
		foodObjects.Remove(food);
		Destroy (food.gameObject);
		SortFoodObjectsByGetDepth();
		SetGudetamaNumLabel();
	}

	//*フードオブジェクトを全削除.
	public void DeleteAllFoodObject(){
		// 最初から選択してない状態.
		SetSelectingFood(null);

		// 給餌をアイコンに戻す. 
		foreach(FoodObject food in foodObjects){

			// Only GUDETAMA pieces return their count to an icon; for each piece the first icon
			// with a matching id ends that piece's search.
			if( food.mFoodData.category != eFOOD_CATEGORY.GUDETAMA){
				continue;
			}
			
			foreach(FoodIcon icon in foodIcons){
				if(icon.foodId != food.mFoodData.id){
					continue;
				}
				
				if( icon.eFoodCategory == eFOOD_CATEGORY.GUDETAMA){
					icon.Add ();
				}
				break;
			}
		}

		// ゲームオブジェクトをすべて削除.
		foreach (FoodObject food in foodObjects)
		{
			// Objects are destroyed in a separate loop, and the list is cleared only afterwards,
			// so the foreach never runs over a list that is changing.
			GameObject.Destroy(food.gameObject);
		}
	 
		// リストのクリア.
		foodObjects.Clear();

		// アンドゥコマンドの掃除.
		undo.AllCommandClear();

		// The undo stack was just cleared, so clearing the board cannot itself be undone.
		SetGudetamaNumLabel();
	}

	public FoodObject GetSelectingFood()
	{
		return mSelectingFood;
	}

	public void SetSelectingFood(FoodObject food)
	{
		// Passing null hides the panel and clears the selection, so a second release in the same
		// frame finds no piece to bin again.
		if(food == null){
			// 移動設定削除＆削除バーを非表示.
			mSelectingFood = null;
			// Hiding the panel is what hides the scale and rotate button, so no operation drag can
			// start without a selection.
			operationPanel.gameObject.SetActive (false);
		}else{
			mSelectingFood = food;

			// 位置合わせ
			SetOperationPanelTransform( food.transform );
			// Moves, rotates and sizes the panel to the piece before showing it, so it never
			// appears at a stale spot.
			SetOperatePanelScale ( food );

			operationPanel.gameObject.SetActive (true);
		}
	}

	// 汎用 transform と操作パネルの位置、角度を合わせる
	private void SetOperationPanelTransform( Transform _transform ){
		operationPanel.transform.position = _transform.position;
		operationPanel.transform.rotation = _transform.rotation;
	}

	// オペレートパネルの大きさを合わせる
	private void SetOperatePanelScale( FoodObject foodObject ){

		Vector2 vec = foodObject.GetPixelRect ();
		// The pixel rect is cut to whole numbers, e.g. 120.7 by 80.2 becomes 120 by 80.
		operationPanel.SetOperationPanelSize ( (int)vec.x ,  (int)vec.y );
	}

	// 移動を制限する
	private Vector3 FoodObjectMoveClip( Vector3 worldPoint )
	{
		// x is limited by the camera aspect: at 16:9 the aspect is about 1.78, so (2.5, 1.4)
		// becomes (1.78, 1.0) and (0, -1) becomes (0, -0.63).
		float aspect = Camera.main.aspect;
		worldPoint.x = Mathf.Clamp(worldPoint.x, -aspect , aspect );
		worldPoint.y = Mathf.Clamp( worldPoint.y , BOTTOM_MOVE_LIMIT_WORLD , UPPER_MOVE_LIMIT_WORLD );

		return worldPoint;
	}

	// 給餌を掴んで操作する関数
	private void TouchMove()
	{
		// While the button is held, the selection follows the mouse delta. Once the button is up
		// and isMoving is still set, the drag ends through OnPressFoodIcon with the current icon
		// (null when dragging an existing piece), which then releases the piece.
		if (Input.GetMouseButton(0) == true)	// ボタンを押していれば
		{ 

			// 給餌が選択してない場合はお終い.
			if(mSelectingFood == null){ 
				return;
			}
			
			// Both points are in world space; ScreenToWorldPoint keeps the screen z of
			// Input.mousePosition, so the delta's z is 0 for a zero-z start position.
			Vector3 diff = Camera.main.ScreenToWorldPoint(Input.mousePosition) - moveStartMousePosition;

			// 給餌位置移動.
			mSelectingFood.SetPosition ( FoodObjectMoveClip(moveStartPosition + diff) );

			// 操作ボタン移動
			SetOperationPanelTransform( mSelectingFood.transform );

			//選択パネルの外に出たらパネルを閉じる。
			if( foodPanel.gameObject.activeSelf ){
				
				// Dragging a new piece out of the open food or egg panel closes that panel, so the
				// board is visible; only one panel is checked each frame.
				bool isOver = OnDragCollider(foodPanel.GetCollider());
				if (isOver == false) {	
					foodPanel.gameObject.SetActive (false);	// 選択パネルを閉じる.
				}
			} else if( gudePanel.gameObject.activeSelf ){
				bool isOver = OnDragCollider(gudePanel.GetCollider());
				if (isOver == false) {
					gudePanel.gameObject.SetActive (false);	// 選択パネルを閉じる.
				}
			}
		}else{
			// ボタンを離している状態.

			if(mSelectingFood == null){ // 給餌が選択してない場合はお終い.
				return;
			}
			///////////移動モードを終了///////
			OnPressFoodIcon( mSelectingIcon, false );
		}
	}

	// マウスがコライダーと重なるかどうか
	private bool OnDragCollider( Collider _collider ){
		
		// RaycastAll is used so colliders in front, such as pieces or other UI, cannot hide the
		// one being tested; it is true if any hit is exactly that collider.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hitArray;
		hitArray = Physics.RaycastAll(ray, Mathf.Infinity);
		if (hitArray != null) {
			foreach (RaycastHit hit in hitArray) {
				if(hit.collider == _collider){
					return true;
				}
			}
		}

		return false;
	}
	
	// 給餌をタッチまたは離したときの対応.
	// 移動の制御を行う.
	public void OnPressFoodObject( FoodObject food , bool isPress)
	{		// タッチしてない場合は終わり.
		if (isPress)
		{ 
			if(isMoving){
				return;
			}
			// A SelectFoodObject command is pushed only when the selection changes, so pressing
			// the same piece repeatedly adds nothing to the undo stack.
			if(mSelectingFood != food){//毎回クローン生成は回避
				undo.PushCommand(new LunchBoxCommand.SelectFoodObject());
			}
			
			// Brings the pressed piece to the top before the drag starts, so it draws above the
			// others while it moves.
			Sort( food ); // 並べ替え.
			isMoving = isPress;
			
			moveStartPosition = food.transform.position;
			moveStartMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			SetSelectingFood(food);
			mIsCatch = true;
			mCatchInstanceId = food.mInstanceId;
			mCatchState.SetFoodObject( food );

			// Closes every selection panel, so a panel left open does not cover the piece being
			// dragged.
			SetActiveSelectPanelAll( false ); // 表示しているメニューを戻す.

		}else{
			if (mSelectingFood != null) {
				// A piece is binned when its local y passes DUST_LIMIT_UPPER or the pointer is
				// over the dust box. After a grab, a delete command with the grab snapshot is
				// recorded. Without a grab, the command pushed earlier is popped instead.
				if (mSelectingFood.transform.localPosition.y > DUST_LIMIT_UPPER || OnDragCollider (dustboxCollider)) {
					if(mIsCatch){
						undo.PushCommand(new LunchBoxCommand.DeleteFoodObject( mSelectingFood , mCatchState ));
					} else {
						undo.Pop();  //pushしていたら消す.
					}
					DeleteFoodObject (mSelectingFood);
					SetSelectingFood (null);
				} else if (mIsCatch) {
					// A move command is recorded only when the released piece is the grabbed one
					// and its transform differs from the snapshot.
					if( mCatchInstanceId == food.mInstanceId && IsMove(food , mCatchState )){
						undo.PushCommand(new LunchBoxCommand.MoveFoodObject( food , mCatchState ));
					}
				}
				mIsCatch = false;
			}

			isMoving = false;	
		}
	}

	//ぐでぐでが移動したかどうか
	private bool IsMove( FoodObject food , LunchBoxSaveData.FoodDataRecord data ){
		// Reports a change if position, rotation or scale differs from the snapshot; the tiny
		// thresholds mean almost any change counts.
		float eps = 7e-45f; // 計算誤差回避.
		bool position = (food.mPosition - data.position).magnitude > eps;
		bool rotation = Mathf.Abs(food.mRotation - data.rotation) > float.Epsilon;
		bool scale = Mathf.Abs(food.mScale - data.scale) > float.Epsilon;
		return position || rotation || scale;
	}

	// 給餌が出ていないかどうか.
	//難しいのでしないほうが良い。
	private bool isFoodObjectOvered( ){
		return !OnDragCollider(lunchBoxObject.GetComponent<Collider>());
	}

	// 弁当箱ボタンを推したとき.
	public void OnClickBoxIcon(BoxIcon boxIcon)
	{
		// 違う容器が選択されたはず.
		if( boxIcon.eFoodCategory == eFOOD_CATEGORY.LUNCHBOX ){

			// アンドゥ保存.
			undo.PushCommand( new LunchBoxCommand.ChangeLunchBox( mSelectingBoxId ));

			// 弁当箱の更新
			SetSelectingBox ( boxIcon.foodId );
			// The ChangeLunchBox command stores the previous box id because it is created before
			// the box changes.
			boxIcon.SetSelecting(true);
		}
	}

	// 弁当箱を選択する
	public void SetSelectingBox(int boxId)
	{
		mSelectingBoxId = boxId;
		// 弁当箱の画像を変更
		UISprite sprite = lunchBoxObject.GetComponent<UISprite>();
		s_lunchbox_objects.Record data = StaticDataLoader.GetLunchboxDataByID (boxId);
		// The box sprite comes from sprite1 of the box's master record, looked up across the
		// combined atlas list.
		sprite.atlas = GetContainAtlas ( data.sprite1);
		sprite.spriteName = data.sprite1;
		sprite.MakePixelPerfect();

		// 弁当箱の当たり判定オブジェクトを外して作成しなおし.
		while(lunchBoxObject.transform.childCount > 0){
			// 初期化するので親オブジェクトだけを消してはいけない.
			Transform childTrans = lunchBoxObject.transform.GetChild (0);
			// Destroy only takes effect at the end of the frame, so detaching the child first is
			// what lowers childCount and lets this loop end.
			childTrans.parent = null; // 親のレイアウも持つように設定。
			Destroy (childTrans.gameObject);
		}

		// 入れかえ.
		int index = 0;
		s_lunchbox_colliders.Record[] records = StaticDataLoader.GetLunchBoxCollidersByID (mSelectingBoxId);
		foreach ( var colliderData in records)
		{
			// 当たり判定用オブジェクト作成.
			GameObject obj = (GameObject)Instantiate (UnityEngine.Resources.Load ("Scenes/LunchBox/LunchBoxCollider"));
			
			// 階層変更.
			obj.transform.parent = lunchBoxObject.transform;
			// サイズ、トランスフォーム修正.
			obj.transform.localScale = Vector3.one;
			// Collider data are given in the manager's local space, so the box's own local
			// position is subtracted. Example: box at (0, 40) and data (10, 50) give a child
			// offset of (10, 10).
			obj.transform.localPosition = new Vector3 (colliderData.x, colliderData.y, 0) - lunchBoxObject.transform.localPosition;
			obj.transform.localRotation = Quaternion.Euler (0, 0, colliderData.rot);
			
			BoxCollider boxCollider = obj.GetComponent<BoxCollider> ();
			
			SphereCollider sphereCollider = obj.GetComponent<SphereCollider> ();
			
			// 値の代入.
			if (colliderData.w > 0 && colliderData.h > 0) {
				boxCollider.size = new Vector3 (colliderData.w, colliderData.h);
				boxCollider.isTrigger = true;
				sphereCollider.GetComponent<SphereCollider> ().enabled = false;

				obj.name = "Box" + index;
			}

			if (colliderData.r > 0) {//shapere 有効...ボックス無効
				sphereCollider.radius = (float)colliderData.r;
				sphereCollider.isTrigger = true;
				boxCollider.enabled = false;
				
				obj.name = "Sphere" + index;
			}
			
			index++;
		}

		// 給餌オブジェクトのはみ出しチェックを有効にする.
		foreach(FoodObject food in foodObjects){
			// Every piece is marked for the overflow check again, because the new box may have a
			// different shape.
			food.SetIsOut(true);
		}
	}

	/// <summary>
	/// 弁当箱の購入ポップアップを表示する
	/// </summary>
	/// <param name="isWarningLimit">制限を表示された時の場合は true</param>
	public void OpenPopupBuyLunchBoxLimit( bool isWarningLimit )
	{
		// The last record index is the highest limit. Example: 5 price records give limit 4, so
		// limit id 3 opens the buy popup for id 4, while id 4 opens the maximum-reached popup.
		int arrayLast = StaticDataLoader.s_LunchBoxLimitPrice.records.Length;
		int limit = arrayLast - 1;
		int LunchBoxLimitId = globalObject.user.lunchBoxLimitId;
		// インベントリ状態の更新
		if( LunchBoxLimitId < limit )
		{
			//ポップアップ表示
			GameObject openedPopup = Resources.Load<PopupBuyLunchBoxLimit>("Panels/PopupBuyLunchBoxLimit").OpenByChildAndGetInstance();
			PopupBuyLunchBoxLimit popupBuyLunchBoxLimit = openedPopup.GetComponent<PopupBuyLunchBoxLimit>();
			
			popupBuyLunchBoxLimit.Init( LunchBoxLimitId + 1 , isWarningLimit );
		}
		else
		{
			//ポップアップ表示
			Resources.Load<PopupController>("Panels/PopupMaxLunchBoxLimit").OpenByChildAndGetInstance();
			return;
		}
	}

	// 給餌のアイコンが選択されたときの処理
	public void OnClickFoodIcon(FoodIcon foodIcon)
	{
        // A GUDETAMA icon with no uses left does nothing.
        if (foodIcon.eFoodCategory == eFOOD_CATEGORY.GUDETAMA && foodIcon.have <= 0)
        {
            return;
        }

		// 給餌数の制限に達していたら購入ポップアップを出す.
		if(IsFoodObjectLimited()) {
			// ポップアップがオープン中は無効化
			if( SceneManager.Search ().sceneRoot.IsOpenPopup () ){
				return;
			}
			OpenPopupBuyLunchBoxLimit(true);
			return;
		}

		mSelectingIcon = foodIcon;
		// Spawns the piece near the centre, up to 0.2 world units off on each axis, so repeated
		// taps do not stack exactly.
		SetSelectingFood( AddFoodObject(mSelectingIcon.foodId , new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f)) ) );
		// The snapshot is taken right away, so a later grab-less bin drop or undo has a prior
		// state.
		mCatchState.SetFoodObject( mSelectingFood );
    }
	
	// アイコンをタッチしているときか話しているとき.
	public void OnPressFoodIcon( FoodIcon foodIcon , bool isPress )
	{
		if (isPress)
		{ // タッチしてない場合は終わり.
			if (isMoving)
			{
				return;
			}

            if (foodIcon.eFoodCategory == eFOOD_CATEGORY.GUDETAMA && foodIcon.have <= 0)
            {
                return;
            }
			// At the limit a drag goes the tap's way: the buy popup, no piece.
			if (IsFoodObjectLimited())
			{
				OnClickFoodIcon(foodIcon);
				return;
			}
			isMoving = isPress;   
			
			//給餌アイコンの位置は給餌オブジェクトが出来上がった際にオブジェクトにあわせるので大丈夫.
			moveStartPosition = foodIcon.transform.position;
			moveStartMousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			// 新しい給餌オブジェクト生成.
			mSelectingIcon = foodIcon;
			// The new piece starts at the icon's world position, which is also the drag start, so
			// it follows the finger from the icon.
			SetSelectingFood( AddFoodObject( mSelectingIcon.foodId , mSelectingIcon.transform.position) );
			mCatchState.SetFoodObject( mSelectingFood );


		} else {
			if (mSelectingIcon != null) { // 移動の設定削除
				
				if( foodPanel.gameObject.activeSelf){

					// Dropping a new piece back onto its panel deletes it and pops the
					// CreateFoodObject command that AddFoodObject pushed, leaving no undo trace.
					if(OnDragCollider(foodPanel.GetCollider() )){ // 給餌パネル内に戻したら削除（パネル切り替え対策）
							DeleteFoodObject (mSelectingFood);
							SetSelectingFood (null);
							undo.Pop();
					}
				} else if( gudePanel.gameObject.activeSelf ){

					if(OnDragCollider(gudePanel.GetCollider() )){ // タマゴパネル内に戻したら削除（パネル切り替え対策）
						DeleteFoodObject (mSelectingFood);
						SetSelectingFood (null);
						undo.Pop();
					}
				}
			}

			if (mSelectingFood != null) {
				// Ends the drag through the piece release path, which handles the bin, the undo
				// bookkeeping and clearing isMoving.
				OnPressFoodObject(mSelectingFood , false );
			}

			// 終了.
			mSelectingIcon = null;
		}
	}
	
	// 操作用ボタンを押した時.
	public void OnPressOperationButton(bool isPress)
	{
		if (isPress)
		{ // タッチしてない場合は終わり.
			if (isMoving)
			{
				return;
			}

			if(mSelectingFood == null){ // 給餌が選択してない場合はお終い.
				return;
			}

			// A drag on the operation button is ignored while a piece is being moved or when
			// nothing is selected.
			IsPressingOperationButton = isPress;
			
			moveStartRect = mSelectingFood.GetPixelRect();
			moveStartMousePosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);

			// Snapshot and id are taken as for a grab, so the release can record a single move
			// command for the whole scale and rotate drag.
			mIsCatch = true; // ドラッグに応じて移動のアンドゥを生成するには保存しておく必要がある.
			mCatchState.SetFoodObject( mSelectingFood );
			mCatchInstanceId = mSelectingFood.mInstanceId;

		} else {
			IsPressingOperationButton = false;

			// Records a move command only when the transform actually changed since the press.
			if(mIsCatch && mCatchInstanceId == mSelectingFood.mInstanceId && IsMove( mSelectingFood , mCatchState )){
				undo.PushCommand(new LunchBoxCommand.MoveFoodObject( mSelectingFood , mCatchState ));
			}
			mIsCatch = false;
		}
	}

	// 弁当箱内の座標に変換.
	private Vector3 ScreenToLunchBox( Vector3 pos ){

		// 弁当箱内の座別に変えるためにスケールで割る.オフセットズレ対応.
		Vector3 temp = Camera.main.ScreenToWorldPoint (pos);
		// World coordinates are divided by the manager's world scale, e.g. a world x of 1.5 under
		// a scale of 0.005 gives 300, the unit of the pieces' local positions.
		Vector3 scale = transform.lossyScale;
		temp.x /= scale.x;
		temp.y /= scale.y;

		return temp;
	}

	// 給餌調整時の制御部分を書くとこ.
	private void FoodObjectOperation()
	{
		if(mSelectingFood == null){ // 給餌が選択してない場合はお終い.
			return;
		}
		
		// Runs every frame but acts only while the button is held. Scale is the drag distance from
		// the piece centre divided by its half-diagonal: a 200 by 100 raw rect gives about 111.8,
		// so a drag 223.6 away sets scale 2.
		if(!IsPressingOperationButton){ // 給餌が動かしていない場合はない.
			return;
		}

		// 対角線の長さを算出.
		Vector2 diagonal = mSelectingFood.GetRawPixelRect () * 0.5f;

		// ドラッグ座標-オブジェクト座標.
		Vector3 dragVector = ScreenToLunchBox(Input.mousePosition) - mSelectingFood.transform.localPosition;

		// 対角線の長さから拡大率決定.
		float scale = dragVector.magnitude / diagonal.magnitude;

		// 拡大率決定.
		mSelectingFood.SetScale(scale);

		// 元情報取得.
		Vector3 operationButtonPosition = operationPanel.GetOperationButtonPosition();

		// 回転角度決定.
		//角度
		float angle = Mathf.Atan2(dragVector.y , dragVector.x) - Mathf.Atan2(operationButtonPosition.y , operationButtonPosition.x);

		// Rotation is the drag angle minus the button's rest angle: with the button at (1, 1), 45
		// degrees, a drag straight up at 90 degrees gives 45 degrees.
		mSelectingFood.SetRotation (angle * Mathf.Rad2Deg);

		// 操作ボタンも移動.
		SetOperationPanelTransform( mSelectingFood.transform );
		SetOperatePanelScale( mSelectingFood );
	}

	private void Update()
	{
		// 動かしている時.
		if( isMoving ){
			// Runs before FoodObjectOperation, and the two flags are never both set by the press
			// handlers, so only one of them moves the piece each frame.
			TouchMove(); // フードオブジェクトを動かす処理.
		}

		// 給餌調整時の制御部分を書くとこ.
		FoodObjectOperation ();

		// 動いているときにはみ出しチェック.
		if( isMoving || IsPressingOperationButton ){
			// Wakes the box colliders only while something is moving, so the overflow check runs
			// during a drag and not on idle frames.
			CheckIsOutAllFoodObject();
		}
	}
	
	/// <summary>
	/// Creates an icon under the given grid parent. The LUNCHBOX category makes a BoxIcon with no
	/// count; every other category makes a FoodIcon that is added to foodIcons.
	/// </summary>
	private GameObject CreateFoodIcon(int id, eFOOD_CATEGORY category, int have, string spriteName ,Transform parent ){
		
		GameObject obj = null;

		// タマゴなら.
		if(category == eFOOD_CATEGORY.LUNCHBOX){
			obj = Instantiate( boxIconBase ) as GameObject;
			BoxIcon icon = obj.GetComponent<BoxIcon>();
			
			icon.Init( id, category , GetContainAtlas(spriteName), spriteName );
		}else{
			obj = Instantiate( foodIconBase ) as GameObject;
			FoodIcon icon = obj.GetComponent<FoodIcon>();
			
			icon.Init( id, category , have , GetContainAtlas(spriteName), spriteName);

			// わかりやすく違うリストで管理する.
			foodIcons.Add( icon );
		}

		// 階層を変えて位置調整.
		obj.transform.parent = parent;
		// Zero local position leaves the layout to the grid, which Init repositions after all
		// icons exist.
		obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
		return obj;
	}
	
	public void Init()
	{
		// Must run before any other call: it sets the instance, initialises the operation panel,
		// sets the limit, labels and icons, and finally loads saved data.
		sInstance = this;

		// 操作パネルの初期化.(Startだと描画遅延により選択時に表示されないバグが出る)
		operationPanel.Init();

		// 給餌限界値設定.
		mFoodObjectLimitNum = StaticDataLoader.GetLunchBoxObjectLimitDataByID(globalObject.user.lunchBoxLimitId ).limit;

		// 見出しのセット.
		Transform popTransform = transform;
		popTransform.FindChild("FoodPanel/Pivot/LabelCategoryName").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey ("lunchbox_category_food");
		popTransform.FindChild("GudePanel/Pivot/LabelCategoryName").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey ("lunchbox_category_egg");
		popTransform.FindChild("BoxPanel/Pivot/LabelCategoryName").GetComponent<UILabel>().text = StaticDataLoader.GetCommonTextByKey ("lunchbox_category_box");

		// The default box id applies until Load calls SetSelectingBox with the saved one.
		mSelectingBoxId = Constants.LUNCHBOX_BOX_INIT_ID;

		// 給餌作成&格納.
		// 新規プレハブの追加に素早く反応させたいので順番に管理する（Dictionaryでは効率よく管理できない)
		s_lunchbox_objects.Record[] records = StaticDataLoader.s_LunchBoxObjects.records;

		foreach (var data in records)
		{
			// A GUDETAMA record gets an icon only when it is unlocked, with a use count of 99 for
			// BASE or unlocked COOKBOOK records, the item count for ITEM_GIVE, and otherwise the
			// eat count of the matching adult entry.
			if (data.category == (int)eFOOD_CATEGORY.GUDETAMA)
			{
				// 開放状態確認.
				int have = 0;
				if(data.open_type == (int)eLOCK_STATE_KIND.BASE)
				{
					// 解放済みなのでハーブは最初から99匹フード待遇の入手を行う.
					have = 99;
				} else if(data.open_type == (int)eLOCK_STATE_KIND.COOKBOOK){
					// リストを探してあったら有効化.
					if( globalObject.user.cookItemIds.Contains( data.open_id) ){
						have = 99;
					} else {
						continue; // お終い.
					}
				}else if(data.open_type == (int)eLOCK_STATE_KIND.ITEM_GIVE){
					// 解除済みのアイテム使用でうえるグッズを使ってゲットする.
					if( globalObject.userItems.dicUseful.ContainsKey( data.open_id ) != true ){
						continue;
					}

					// A zero count, like a missing key, means no icon is created for this record.
					if ( 0 < globalObject.userItems.dicUseful[ data.open_id ].count ){ // 0更新
						have = globalObject.userItems.dicUseful[ data.open_id ].count; // 持っている数をコピー.
					}else{
						continue;
					}
				} else {
					if( globalObject.userDictionary.dicAdults.ContainsKey( data.open_id ) != true ){
						continue;
					}

					have = globalObject.userDictionary.dicAdults[data.open_id].eatCount;
					if (have <= 0)
					{
						continue;
					}
				}
				// Every egg icon goes into the egg panel's grid, in master record order.
				CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , have , data.icon , gudePanel.GetGrid().transform);
			}
			else if ( data.category == (int)eFOOD_CATEGORY.FOOD || data.category == (int)eFOOD_CATEGORY.ADDITION )
			{

				// 開放確認.
				if(data.open_type == (int)eLOCK_STATE_KIND.BASE // ランダム取得
				   ){
					// FOOD and ADDITION icons have no count: BASE records always show, COOKBOOK
					// records need the cook item id, and any other type needs the record's own id
					// in the user's lunch box object ids.
					CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , foodPanel.GetGrid().transform);
				} else if(data.open_type == (int)eLOCK_STATE_KIND.COOKBOOK){ // 料理で取得.
					if( globalObject.user.cookItemIds.Contains( data.open_id) ){
						CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , foodPanel.GetGrid().transform);
					}
				} else { // 管理できるのはショップで買えるやつだけ.
					// リストに含まれているのかを検索して有効にする.
					if( globalObject.user.lunchBoxObjectIds.Contains( data.id ) ){
						CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , foodPanel.GetGrid().transform);
					}
				}
			}
			else if ( data.category == (int)eFOOD_CATEGORY.LUNCHBOX )
			{


				// 開放状態を確認する.
				if(data.open_type == (int)eLOCK_STATE_KIND.BASE){ // ランダム取得
					CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , boxPanel.GetGrid().transform);
				} else if(data.open_type == (int)eLOCK_STATE_KIND.COOKBOOK){ // 料理で取得.
					if( globalObject.user.cookItemIds.Contains( data.open_id) ){
						CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , boxPanel.GetGrid().transform);
					}
				} else {  // 管理できるのはショップで買えるやつだけ.
					// リストに含まれているのかを検索して有効にする.
					if( globalObject.user.lunchBoxObjectIds.Contains( data.id ) ){
						CreateFoodIcon(data.id , (eFOOD_CATEGORY)data.category , 0 , data.icon , boxPanel.GetGrid().transform);
					}
				}
			}
		}

		// リポジショニング.
		UIGrid grid = gudePanel.GetGrid();
		// Each grid is laid out once after all icons have been added.
		grid.Reposition ();
		grid = foodPanel.GetGrid();
		grid.Reposition ();
		grid = boxPanel.GetGrid();
		grid.Reposition ();

		SetGudetamaNumLabel();
		
		// Loading places the saved pieces, which uses the templates and atlases set up above, and
		// then the overflow check runs once.
		Load();

		CheckIsOutAllFoodObject(); // はみ出してる分を中に戻す
	}
	public void Finish(){
		// Saves before clearing the atlas cache and the static instance; GetInstance returns null
		// from then on.
		Save();

		mFoodAtlases = null;
		sInstance = null;
	}

	// たまぱねるの表示非表示
	public void SetActiveEggPanel(){
		
		// Toggles the egg panel; opening it closes the other two, so at most one panel is open.
		if(gudePanel.gameObject.activeSelf == true){
			gudePanel.gameObject.SetActive(false);
		}else{
			gudePanel.gameObject.SetActive(true);
			foodPanel.gameObject.SetActive(false);
			boxPanel.gameObject.SetActive(false);
		}
	}
	
	// フードぱねるの表示非表示
	public void SetActiveFoodPanel(){
		
		if(foodPanel.gameObject.activeSelf == true){
			foodPanel.gameObject.SetActive(false);
		}else{
			foodPanel.gameObject.SetActive(true);
			gudePanel.gameObject.SetActive(false);
			boxPanel.gameObject.SetActive(false);
		}
	}
	
	// はこぱねるの表示非表示
	public void SetActiveBoxPanel(){
		
		if(boxPanel.gameObject.activeSelf == true){
			boxPanel.gameObject.SetActive(false);
		}else{
			boxPanel.gameObject.SetActive(true);
			foodPanel.gameObject.SetActive(false);
			gudePanel.gameObject.SetActive(false);

			// Opening the box panel highlights the icon of the current box.
			BoxIcon[] icons = boxPanel.GetComponentsInChildren<BoxIcon>();
			foreach(BoxIcon icon in icons ){
				if(icon.foodId == mSelectingBoxId){
					icon.SetSelecting(true);
					break;
				}
			}	
		}
	}

	public void Load(){
		// Replaces the whole board with the saved record, and the undo stack is left empty.
		lunchBoxRecord = LunchBoxSaveData.Load ();
		SetLoadedLunchbox(lunchBoxRecord.lunchbox_id , lunchBoxRecord.foodDataRecord );
	}

	// スロットIDを指定してのロード
	public void SlotLoad( int slot_id ){
		// Loads the first slot with a matching id; an unknown id changes nothing.
		foreach (LunchboxSlotData slot_data in lunchBoxRecord.slot_save_datas) {
			if( slot_id == slot_data.slot_id ){
				SlotLoad( slot_data );
				break;
			}
		}
	}

	// スロットID指定ではなく、ダイレクトに segloadする方法。
	public void SlotLoad( LunchboxSlotData slot_data ){
		
		List<LunchBoxSaveData.FoodDataRecord> list = new List<LunchBoxSaveData.FoodDataRecord>();
		foreach(LunchBoxSaveData.FoodDataRecord food_data in slot_data.foodObject_list ){
			// Works on the Clone results rather than the slot's own records.
			list.Add ( food_data.Clone () );
		}

		Debug.Log ("lunchbox_id : " + slot_data.box_id);

		SetLoadedLunchbox(slot_data.box_id , list );
	}

	// スロット指定でのセーブ.
	public void SlotSave( int slot_id ){
		// Overwrites an existing slot with the same id, or appends a new slot; either way the
		// record is then saved.
		foreach (LunchboxSlotData slot_data in lunchBoxRecord.slot_save_datas) {
			if( slot_id == slot_data.slot_id ){
				SetSlotData( slot_data );
				Save();
				return;
			}
		}
		LunchboxSlotData data = new LunchboxSlotData();
		lunchBoxRecord.slot_save_datas.Add(data);
		data.slot_id = slot_id;
		SetSlotData(data);

		Save();
	}

	// スロットデータのセーブのセット.
	public void SetSlotData( LunchboxSlotData slot_data ){
		// 現在の容器 Id
		slot_data.box_id = mSelectingBoxId;
		
		Debug.Log ("lunchbox_id : " + slot_data.box_id);
		
		// 給餌(給餌をしているやつはすべてセーブ対象)
		slot_data.foodObject_list.Clear ();
		// Every placed piece is written, in list order, which is ascending depth.
		foreach (FoodObject food in foodObjects) {
			slot_data.foodObject_list.Add( new LunchBoxSaveData.FoodDataRecord(food) );
		}
		
		// 時間.
		slot_data.save_time = System.DateTime.Now;
		// The default slot name is the save time, e.g. 2020/01/31 09:05.
		slot_data.name = slot_data.save_time.ToString ("yyyy/MM/dd HH:mm");
	}

	// スロットセーブ.
	public void SetSlotName(int slot_id , string name){
		// Renames and saves only when the slot exists; an unknown id changes nothing.
		foreach (LunchboxSlotData slot_data in lunchBoxRecord.slot_save_datas) {
			if( slot_id == slot_data.slot_id ){
				slot_data.name = name;
				Save ();
				return;
			}
		}
	}


	// スロットセーブリストボタンを開die
	public void OnClickOpenSlotList(){
		// ポップアップがオープン中は無効化
		if( SceneManager.Search ().sceneRoot.IsOpenPopup () ){
			// Ignored while a popup is open; otherwise the selection and panels are cleared before
			// the slot list opens.
			return;
		}

		SetSelectingFood ( null );
		SetActiveSelectPanelAll ( false );
		GameObject openedPopup = Resources.Load<PopupController>("Panels/PopupLunchBoxSlotSaveList").OpenByChildAndGetInstance();
		PopupLunchBoxSlotSaveList popup = openedPopup.GetComponent<PopupLunchBoxSlotSaveList>();
		popup.Init ( this , lunchBoxRecord.slot_save_datas);
	}

	// スロットIDから、スロットのレコードを検索する。
	public LunchboxSlotData FindSlotDataBySlotId(int slot_id){

		// Returns null both when no slot list exists and when no slot has the id.
		if (lunchBoxRecord.slot_save_datas == null) {
			return null;
		}

		foreach(LunchboxSlotData slot_data in lunchBoxRecord.slot_save_datas ){
			if( slot_data.slot_id == slot_id ){
				return slot_data;
			}
		}

		return null;
	}

	// 現在のロンチボックスのレコードを元にセットする.
	public void SetLoadedLunchbox(int _lunchbox_id ,List<LunchBoxSaveData.FoodDataRecord> _recordList )
	{
		// ロード前の情報をセットする.
		lunchBoxRecord.SetCurrentLunchboxData(_lunchbox_id , _recordList );
		// 給餌が中身.
		DeleteAllFoodObject();
		// Pieces are rebuilt from the record after SetCurrentLunchboxData has stored the list,
		// then the box is set, which also marks every piece for the overflow check.
		foreach( LunchBoxSaveData.FoodDataRecord data in lunchBoxRecord.foodDataRecord ){
			AddFoodObject( data );
		}
		SetSelectingBox(lunchBoxRecord.lunchbox_id);
		// Each AddFoodObject above pushed a create command, so the stack is cleared to keep the
		// loaded state from being undone piece by piece.
		undo.AllCommandClear();
	}
	
	public void Save(){
		if (mIsCanSave) {
			// The current-record list is cleared, and LunchBoxSaveData.Save receives the live
			// pieces and the selected box id.
			lunchBoxRecord.foodDataRecord.Clear (); 
			LunchBoxSaveData.Save (mSelectingBoxId, foodObjects, lunchBoxRecord, true);
		}
	}

	// 弁当箱の倍率.
	// リプレイ用の仮メソッド。
	public void SetScale_LunchBoxObject(float scale){
		// Scales the box and the piece parent together, so pieces keep their positions relative to
		// the box.
		transform.FindChild(LUNCHBOX_OBJECT).localScale = new Vector3 (scale, scale, 1);
		transform.FindChild("FoodObjectParent").localScale = new Vector3 (scale, scale, 1);;
	}

	// すべてのパネルは非表示にします.
	public void SetActiveSelectPanelAll( bool isActive ){
		gudePanel.gameObject.SetActive ( isActive );
		foodPanel.gameObject.SetActive ( isActive );
		boxPanel.gameObject.SetActive ( isActive );
	}

	// ヒントボタンが押されたとき.
	public void OnClickButtonHelp()
	{
		// シーン遷移.
		SceneManager.Search ().OpenTScene ("TSceneLunchboxHelp" );
	}

	// 全フードオブジェクトのはみ出しチェック
	public void CheckIsOutAllFoodObject(){

		DebugGDUtility.Log("はみ出しチェック.");

		// 箱の動きを起こす
		for(int i = 0; i < this.lunchBoxObject.transform.childCount; ++i){
			// Wakes the Rigidbody on every box collider child so that the physics engine checks
			// overlaps again; this assumes each child has one, as the collider prefab used by
			// SetSelectingBox does.
			lunchBoxObject.transform.GetChild(i).GetComponent<Rigidbody>().WakeUp();
		}
	}

	// 給餌数の制限に達したかどうか.
 	public bool IsFoodObjectLimited(){
		// True once the count reaches the limit, e.g. 30 pieces with a limit of 30; a limit of 0
		// is always reached.
		return foodObjects.Count >= mFoodObjectLimitNum;
	}

	public void OnClickBox()
	{
		// Tapping the box clears the selection and hides the operation panel.
		SetSelectingFood(null);
	}
}
