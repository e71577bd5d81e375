/*
 * Keeps the lunch box editor's state: the box id and pieces being edited, plus save slots that
 * each hold a box id, a name, a time and their pieces. Save turns a Record into a MiniJSON
 * dictionary, encrypts the text with CEncrypt and writes the main file, and the backup too if
 * asked. Load reverses this, trying the main file, then the backup, then a fresh Record. Each
 * piece is stored as a six-number array, so ToFoodList and ToJsonList must keep the same field
 * order.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// ランチボックスのセーブデータ (the box being edited and the save slots), kept in an encrypted
/// JSON file on this device.
/// </summary>
public static class LunchBoxSaveData
{
	private const string FILE_NAME = "lunchbox.dat";
	private const string BK_FILE_NAME = "lunchbox_bk.dat";
	private const string ENCRYPT_PASS = "ENCRYPTION_KEY_PLACEHOLDER";

	/// <summary>
	/// Keys of the saved JSON dictionary. LoadFile and Save share them, so a rename must be made in
	/// both places.
	/// </summary>
	private const string SAVE_NAME_LUNCHBOX_ID = "lunchbox_id";
	private const string SAVE_NAME_FOOD = "food";
	private const string SAVE_NAME_SLOTS = "slots";
	private const string SAVE_NAME_SLOT_ID = "slot_id";
	private const string SAVE_NAME_BOX_ID = "box_id";
	private const string SAVE_NAME_NAME = "name";
	private const string SAVE_NAME_SAVE_TIME = "save_time";

	/// <summary>
	/// 給餌一個分の保存情報.
	/// </summary>
	[Serializable]
	public class FoodDataRecord
	{
		public int id;
		public Vector2 position;
		public float rotation;
		/// <summary>
		/// scale starts at 1, not 0, for records built with the empty constructor before their
		/// fields are filled.
		/// </summary>
		public float scale = 1f;
		public int depth;

		public FoodDataRecord()
		{
		}

		public FoodDataRecord( FoodObject food )
		{
			SetFoodObject( food );
		}

		public void SetFoodObject( FoodObject food )
		{
			id = food.mFoodData.id;
			position = food.mPosition;
			rotation = food.mRotation;
			scale = food.mScale;
			depth = food.GetDepth();
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, which is enough here. Every field is a value type
		/// (Vector2 is a struct), so the clone shares no state with the original.
		/// </summary>
		public FoodDataRecord Clone()
		{
			return MemberwiseClone() as FoodDataRecord;
		}
	}

	/// <summary>
	/// 編集中の弁当箱とセーブスロット.
	/// </summary>
	[Serializable]
	public class Record
	{
		public int lunchbox_id = Constants.LUNCHBOX_BOX_INIT_ID;
		public List<FoodDataRecord> foodDataRecord = new List<FoodDataRecord>();
		public List<LunchboxSlotData> slot_save_datas = new List<LunchboxSlotData>();

		/// <summary>
		/// The list may be this record's own foodDataRecord, so it is copied before the list is
		/// refilled.
		/// </summary>
		public void SetCurrentLunchboxData( int boxId, List<FoodDataRecord> list )
		{
			lunchbox_id = boxId;
			List<FoodDataRecord> copy = new List<FoodDataRecord>( list );
			foodDataRecord.Clear();
			foodDataRecord.AddRange( copy );
		}
	}

	private static string filePath
	{
		get { return string.Format( "{0}/{1}", Application.persistentDataPath, FILE_NAME ); }
	}

	private static string bkFilePath
	{
		get { return string.Format( "{0}/{1}", Application.persistentDataPath, BK_FILE_NAME ); }
	}

	/// <summary>
	/// Reads the file (the backup when the file is missing or damaged); a new record with the
	/// first box and no pieces when neither can be read.
	/// </summary>
	public static Record Load()
	{
		Record record = LoadFile( filePath );
		if( record == null ) {
			record = LoadFile( bkFilePath );
		}
		return record ?? new Record();
	}

	private static Record LoadFile( string path )
	{
		if( !File.Exists( path ) ) {
			return null;
		}
		try {
			// Any failure while reading, decrypting, parsing or converting is caught below and
			// returns null. This covers a bad cast or a list that is not there, and Load then
			// moves on to the backup.
			IDictionary dic = Json.Deserialize( CEncrypt.DecryptString( File.ReadAllText( path ), ENCRYPT_PASS ) ) as IDictionary;
			if( dic == null ) {
				return null;
			}
			Record record = new Record();
			record.lunchbox_id = Convert.ToInt32( dic[ SAVE_NAME_LUNCHBOX_ID ] );
			record.foodDataRecord = ToFoodList( dic[ SAVE_NAME_FOOD ] as IList );
			foreach( object obj in ( IList )dic[ SAVE_NAME_SLOTS ] ) {
				IDictionary slotDic = ( IDictionary )obj;
				LunchboxSlotData slot = new LunchboxSlotData();
				slot.slot_id = Convert.ToInt32( slotDic[ SAVE_NAME_SLOT_ID ] );
				slot.box_id = Convert.ToInt32( slotDic[ SAVE_NAME_BOX_ID ] );
				slot.name = slotDic[ SAVE_NAME_NAME ] as string;
				// save_time is stored as DateTime ticks (a long) and rebuilt with the default
				// DateTimeKind, Unspecified.
				slot.save_time = new DateTime( Convert.ToInt64( slotDic[ SAVE_NAME_SAVE_TIME ] ) );
				slot.foodObject_list = ToFoodList( slotDic[ SAVE_NAME_FOOD ] as IList );
				record.slot_save_datas.Add( slot );
			}
			return record;
		} catch( Exception e ) {
			Debug.LogWarning( "LunchBoxSaveData/Load error! e=" + e.ToString() );
			return null;
		}
	}

	private static List<FoodDataRecord> ToFoodList( IList list )
	{
		List<FoodDataRecord> foods = new List<FoodDataRecord>();
		foreach( object obj in list ) {
			// A piece is stored as a six-element array: id, x, y, rotation, scale, depth. For
			// example, [3, 10.5, -2, 90, 1.2, 4] gives id 3 at (10.5, -2), rotation 90, scale 1.2
			// and depth 4. Convert handles whichever numeric type MiniJSON produced.
			IList values = ( IList )obj;
			FoodDataRecord food = new FoodDataRecord();
			food.id = Convert.ToInt32( values[ 0 ] );
			food.position = new Vector2( Convert.ToSingle( values[ 1 ] ), Convert.ToSingle( values[ 2 ] ) );
			food.rotation = Convert.ToSingle( values[ 3 ] );
			food.scale = Convert.ToSingle( values[ 4 ] );
			food.depth = Convert.ToInt32( values[ 5 ] );
			foods.Add( food );
		}
		return foods;
	}

	private static List<object> ToJsonList( List<FoodDataRecord> foods )
	{
		List<object> list = new List<object>();
		foreach( FoodDataRecord food in foods ) {
			// Same index order that ToFoodList reads back.
			list.Add( new List<object> { food.id, food.position.x, food.position.y, food.rotation, food.scale, food.depth } );
		}
		return list;
	}

	/// <summary>
	/// Puts the box and the pieces placed now into the record and writes it with its slots;
	/// is_bk_save writes the backup file too.
	/// </summary>
	public static void Save( int boxId, List<FoodObject> foods, Record record, bool is_bk_save )
	{
		// The record's current pieces are rebuilt from the live FoodObjects, so the passed record
		// is changed even if the write below fails.
		record.lunchbox_id = boxId;
		record.foodDataRecord.Clear();
		foreach( FoodObject food in foods ) {
			record.foodDataRecord.Add( new FoodDataRecord( food ) );
		}

		List<object> slots = new List<object>();
		foreach( LunchboxSlotData slot in record.slot_save_datas ) {
			Dictionary<string, object> slotDic = new Dictionary<string, object>();
			slotDic[ SAVE_NAME_SLOT_ID ] = slot.slot_id;
			slotDic[ SAVE_NAME_BOX_ID ] = slot.box_id;
			slotDic[ SAVE_NAME_NAME ] = slot.name;
			slotDic[ SAVE_NAME_SAVE_TIME ] = slot.save_time.Ticks;
			slotDic[ SAVE_NAME_FOOD ] = ToJsonList( slot.foodObject_list );
			slots.Add( slotDic );
		}
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic[ SAVE_NAME_LUNCHBOX_ID ] = record.lunchbox_id;
		dic[ SAVE_NAME_FOOD ] = ToJsonList( record.foodDataRecord );
		dic[ SAVE_NAME_SLOTS ] = slots;
		// The main file and the backup receive the same encrypted text.
		string str = CEncrypt.EncryptString( Json.Serialize( dic ), ENCRYPT_PASS );

		try {
			// A write failure is only logged and the caller is not told. The main file can end up
			// written while the backup is not.
			File.WriteAllText( filePath, str );
			if( is_bk_save ) {
				File.WriteAllText( bkFilePath, str );
			}
		} catch( Exception e ) {
			Debug.LogWarning( "LunchBoxSaveData/Save error! e=" + e.ToString() );
		}
	}

	/// <summary>
	/// セーブファイル消し.
	/// </summary>
	public static void Delete()
	{
		try {
			// File.Delete raises no error for a file that does not exist, so this also works when
			// only one of the two files is present.
			File.Delete( filePath );
			File.Delete( bkFilePath );
		} catch( Exception e ) {
			Debug.LogWarning( "LunchBoxSaveData/Delete error! e=" + e.ToString() );
		}
	}
}
