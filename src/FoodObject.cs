/*
 * Wraps one food item made of one or more UI sprites. CreateSource parents the given sprites under
 * this object and gives them depths from 0. It records their largest width and height as the
 * unscaled size. Init(FoodObject) copies another object's data and gathers this object's child
 * sprites again in depth order. The setters update both the stored fields and the transform, and
 * scale is clamped to the data's range. Presses go to the LunchBoxManager singleton, and trigger
 * events with colliders tagged "LunchBoxCollider" keep the isOut flag current.
 */
using UnityEngine;
using System.Collections.Generic;

// =============================================================================
/// <summary>
/// 食品オブジェクト
/// </summary>
// =============================================================================
[System.Serializable]
public class FoodObject : MonoBehaviour
{
	/// <summary>
	/// 食品データ
	/// </summary>
	[System.Serializable]
	public class FoodData
	{
		[SerializeField]
		public int id;
		[SerializeField]
		public eFOOD_TYPE type;
		[SerializeField]
		public eFOOD_CATEGORY category;
		[SerializeField]
		public Vector2 pixelRect;
		[SerializeField]
		public float ScaleMin;
		[SerializeField]
		public float ScaleMax;
		[SerializeField]
		public int depth;

		// 保存データとしてのみ使用、元が何から来てるかはIDからわかるので
		public Vector2	Position;
		public float	Scale;
		public float	Rotation;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, but every field of FoodData is a value type, so
		/// the clone shares nothing with the source.
		/// </summary>
		public FoodData Clone()
		{
			return MemberwiseClone() as FoodObject.FoodData;
		}
	} // class FoodData 

	public FoodData mFoodData;
	public List<UISprite> mSprites;

	public Vector2 mPosition;
	public float mScale;
	public float mRotation;
	[SerializeField]
	private bool isOut;
	public int mInstanceId;

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// スプライトから食品オブジェクトを生成
	/// </summary>
	/// <param name="sprite"></param>
	public void CreateSource(
		int id,
		eFOOD_TYPE type,
		eFOOD_CATEGORY category,
		float scaleMin,
		float scaleMax,
		List<UISprite> sprites)
	{
		mFoodData = new FoodData();
		mFoodData.id = id;
		mFoodData.type = type;
		mFoodData.category = category;

		// スプライトの子供にスプライトを持たせる
		if( sprites.Count > 0 )
		{
			// The size is the bounding size of all sprites stacked at the origin. For example,
			// sprites of 100x40 and 60x80 give a pixelRect of (100, 80).
			int max_w = 0;
			int max_h = 0;
			int depth = 0;
			foreach( UISprite sprite in sprites )
			{			
				sprite.transform.parent = this.gameObject.transform;
				sprite.transform.localScale = Vector3.one;
				sprite.transform.localPosition = Vector3.zero;
				// Depths run 0, 1, 2 in list order, and Init(FoodObject) relies on that sequence
				// to rebuild the list.
				sprite.depth = depth;

				if( max_w < sprite.width )
				{
					max_w = sprite.width;
				}
				if( max_h < sprite.height )
				{
					max_h = sprite.height;
				}
				
				depth++;
			}
			
			// ピクセル単位のサイズ
			mFoodData.pixelRect.x	= max_w;
			mFoodData.pixelRect.y	= max_h;
			mFoodData.ScaleMin = scaleMin;
			mFoodData.ScaleMax = scaleMax;
			
			// とりあえずボックスコリジョンを設定
			BoxCollider box = this.gameObject.GetComponent<BoxCollider>();
			if( box != null )
			{
				// The Vector2 converts to a Vector3 with z of 0, so the collider covers the
				// unscaled sprite bounds.
				box.size = mFoodData.pixelRect;
			}

			// 子供から移し変える
			mSprites = sprites;
		}
		else
		{
			// With an empty list, the data keeps only id, type and category, pixelRect stays zero,
			// and mSprites is left unchanged.
			Debug.LogError( "スプライトが読み込めてないよ！" );
		}
	}

	public void Init(FoodObject source)
	{
		mFoodData = source.mFoodData.Clone();
		// デプス順にスプライトを並べて持ってくる
		UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>( true );
		mSprites = new List<UISprite>();
		// For each depth i from 0 to n-1, the first child with that depth is added. Children with
		// repeated or out-of-range depths are skipped, so the order holds only while depths are
		// still 0 to n-1.
		for( int i = 0; i < sprites.Length; ++i )
		{
			foreach( UISprite sprite in sprites )
			{
				if( sprite.depth == i )
				{
					mSprites.Add( sprite );
					break;
				}
			}
		}
	}

	public void Init(LunchBoxSaveData.FoodDataRecord record)
	{
	}


	/// <summary>
	/// デプス設定
	/// </summary>
	/// <param name="depth"></param>
	public int SetDepth( int depth )
	{
		// Sprites get consecutive depths, and the next free depth is returned so objects can be
		// chained. For example, base 10 with three sprites sets 10, 11 and 12 and returns 13.
		mFoodData.depth = depth;
		foreach( UISprite sprite in mSprites )
		{
			sprite.depth = depth;
			depth++;
		}
		return depth;
	}

	/// <summary>
	/// デプス取得
	/// </summary>
	/// <returns></returns>
	public int GetDepth()
	{
		return mFoodData.depth;
	}

	public void OnPress (bool isDown)
	{
		LunchBoxManager manager = LunchBoxManager.GetInstance();
		// Both press and release reach the manager, and isDown tells them apart.
		manager.OnPressFoodObject( this, isDown );
	}	

	/// <summary>
	/// ピクセルサイズの矩形取得
	/// </summary>
	/// <returns></returns>
	public Vector2 GetPixelRect()
	{
		// The size is scaled by the local scale, so (100, 80) at scale 1.5 gives (150, 120).
		Vector2 rect = mFoodData.pixelRect;
		return new Vector2(
			 rect.x * this.transform.localScale.x,
			 rect.y * this.transform.localScale.y
		);
	}

	/// <summary>
	/// スケール適応していないピクセルサイズの矩形取得
	/// </summary>
	/// <returns></returns>
	public Vector2 GetRawPixelRect()
	{
		Vector2 rect = mFoodData.pixelRect;
		return rect;
	}

	/// <summary>
	/// スプライトの所持数取得
	/// </summary>
	/// <returns></returns>
	public int	GetSpriteNum()
	{
		return mSprites.Count;
	}

	/// <summary>
	/// ポジション設定
	/// </summary>
	/// <param name="position"></param>
	public void SetPosition( Vector2 position )
	{
		mPosition = position;
		// This is a world-space position, unlike the local scale and rotation set below.
		transform.position = position;
	}
	
	/// <summary>
	/// スケール設定
	/// </summary>
	/// <param name="scale"></param>
	public void SetScale( float scale )
	{
		// Max is checked before min, so if ScaleMin exceeds ScaleMax the result is ScaleMin.
		if( scale > mFoodData.ScaleMax ) scale = mFoodData.ScaleMax;
		if( scale < mFoodData.ScaleMin ) scale = mFoodData.ScaleMin;

		mScale = scale;
		this.gameObject.transform.localScale = new Vector3( scale, scale, 1.0f );
	}

	/// <summary>
	/// 角度設定
	/// </summary>
	/// <param name="rotation"></param>
	public void SetRotation( float rotation )
	{
		mRotation = rotation;
		// The rotation is in degrees about the z axis.
		this.transform.localRotation = Quaternion.Euler( 0, 0, rotation );
	}

	public bool IsOut()
	{
		return isOut;
	}
	public void SetIsOut(bool flg)
	{
		isOut = flg;
	}

	/// <summary>
	/// Enter and Stay clear the flag and Exit sets it, so isOut is true only between leaving a
	/// tagged collider and touching one again. A value from SetIsOut lasts until the next such
	/// event.
	/// </summary>
	void OnTriggerEnter( Collider other )
	{
		if (other.tag != "LunchBoxCollider") return;
		isOut = false;
	}

	void OnTriggerStay( Collider other )
	{
		if (other.tag != "LunchBoxCollider") return;
		isOut = false;
	}

	void OnTriggerExit( Collider other )
	{	
		if (other.tag != "LunchBoxCollider") return;
		isOut = true;
	}
}
