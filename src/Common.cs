/*
 * Static helpers for a Unity project that uses NGUI. They load prefabs from Resources and set
 * layers, activity, transforms, parents and NGUI widget state, and they also provide seeded random
 * numbers and an angle system with its own zero direction. Most GameObject helpers return early,
 * or return false or a neutral value, when the object is missing, so callers may pass unassigned
 * or destroyed references. Prefab loading passes through the layer helper, so a spawned hierarchy
 * gets one layer. The Angle helpers turn atan2 results into the file's convention, where 0 points
 * along +y and 90 along -x, and the Point helpers convert back, so Angle and Point calls
 * round-trip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Common
{
	//===================
	//  const
	//===================
	public const float DURATION_DEFAULT = 0.25f;
	public const int FRAME_INTERVAL = 30;
	public const int FRAME_RATE = 2;		// フレームレート倍率（4だと120fpsですが電池食いすぎワーワーになります
	/// <summary>
	/// 1.0f forces float division: with FRAME_INTERVAL 30 this is about 0.0333 seconds, whereas 1 /
	/// 30 in ints would be 0.
	/// </summary>
	public const float FRAME_DELTA_TIME = 1.0f / FRAME_INTERVAL;		// 1フレームの秒数
	public const int LOAD_DELAY = 2;
	public const uint RETRY_MAX = 128;

	//===================
	//  layer
	//===================
	public enum eUserLayer : int
	{
		// for Unity layer
		BACK_SCREEN_2D = 9,
		MAIN_3D = 10,
		SCREEN_EFFECT = 11,
		MAIN_2D = 12,
		POPUP_3D = 13,
		POP_3D_MASK = 14,
		POPUP_2D = 15,
		BLINDER = 17,
		DEBUG = 18,
		AR = 19,
		HEADER = 20,
		GAME_NOTICE = 21,


		// for transparent back camera
		T_MAIN_3D = 25,
		T_MAIN_2D = 26,
		T_POPUP_2D = 27,
		T_OVERRIDE = 28,
	};



	/// <summary>
	/// ゲームオブジェクトのレイヤー設定（共通ルール的な基礎）
	/// </summary>
	public static void GoSetLayer(GameObject go, int layer, bool is_children = true)
	{
		// 特定レイヤー設定
		if (!go) return;
		go.layer = layer;

		if (is_children)
		{
			for (int index = 0; index < go.transform.childCount; index++)
			{
				GameObject child = go.transform.GetChild(index).gameObject;
				// The recursive call leaves is_children at its default true, so the layer reaches
				// every descendant, not only direct children.
				GoSetLayer(child, layer);
			}
		}
	}
	public static void GoSetLayer(GameObject go, Common.eUserLayer user_layer, bool is_children = true)
	{
		GoSetLayer(go, (int)user_layer, is_children);
	}
	public static void GoSetLayer(GameObject go, string layer_str, bool is_children = true)
	{
		// The name is resolved through the project's layer settings, then the int overload does
		// the work.
		int layer = LayerMask.NameToLayer(layer_str);
		GoSetLayer(go, layer, is_children);
	}


	//===================
	//  パスからゲームオブジェクト作成
	//===================
	public static GameObject GoLoadPrefab(GameObject parent, string name, Common.eUserLayer user_layer, Vector3 pos, Vector3 scale, float angle = 0)
	{
		// name is a path relative to a Resources folder, without extension; a miss is logged and
		// null is returned with nothing instantiated.
		GameObject prefab = Resources.Load<GameObject>(name);
		if (!prefab)
		{
			Debug.Log("/GoLoadPrefab/Resources.Load ERROR! name=" + name);
			return null;
		}

		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (!go) return null;

		if (parent)
		{
			// Setting transform.parent keeps the world position, but the next three lines
			// overwrite local position, scale and rotation, so the result is placed relative to
			// the parent (or the world when there is none). Rotation is only around z, by angle
			// degrees.
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.transform.localEulerAngles = new Vector3(0,0,angle);

		// The layer is applied to the whole instantiated hierarchy.
		Common.GoSetLayer(go, user_layer);
		return go;
	}
	/// <summary>
	/// Shorthand with zero position, unit scale and no rotation, on MAIN_2D unless a layer is
	/// given.
	/// </summary>
	public static GameObject GoLoadPrefab(GameObject parent, string name, Common.eUserLayer user_layer = Common.eUserLayer.MAIN_2D)
	{
		return GoLoadPrefab(parent, name, user_layer, Vector3.zero, Vector3.one, 0);
	}
	public static GameObject GoLoadPrefab(GameObject parent, string name, Common.eUserLayer user_layer, Vector3 pos)
	{
		return GoLoadPrefab(parent, name, user_layer, pos, Vector3.one, 0);
	}
	public static GameObject GoLoadPrefab(GameObject parent, string name, Vector3 pos)
	{
		return GoLoadPrefab(parent, name, Common.eUserLayer.MAIN_2D, pos, Vector3.one, 0);
	}



	//===================
	//  ゲームオブジェクト情報
	//===================
	public static void GoKill(GameObject go)
	{
		if (!go) return;
		
		// Destroy only takes effect at the end of the frame, so deactivating first hides the
		// object and stops its updates at once.
		go.SetActive(false);
		GameObject.Destroy(go.gameObject);
	}
	public static void GoKillChild(GameObject go)
	{
		if (!go) return;
		
		// Index iteration works because Destroy is deferred: childCount and child order stay the
		// same for the whole loop. Only direct children are destroyed; deeper objects go with
		// them.
		for (int index = 0; index < go.transform.childCount; index++)
		{
			GameObject child = go.transform.GetChild(index).gameObject;

			child.SetActive(false);
			GameObject.Destroy(child.gameObject);
		}
	}

	public static bool GoIsActiveSelf(GameObject go)
	{
		if (!go) return false;
		
		return go.activeSelf;
	}
	public static bool GoSetActive(GameObject go, bool is_enable)
	{
		if (!go) return false;
		
		// Returns true only when the state actually changed, so callers can tell a real toggle
		// from a no-op.
		if (go.activeSelf != is_enable)
		{
			go.SetActive(is_enable);
			return true;
		}
		return false;
	}
	public static bool GoSetActiveChild(GameObject go, bool is_enable)
	{
		if (!go) return false;

		bool ret = false;
		// Only direct children are touched; grandchildren keep their own activeSelf. The result is
		// true if at least one child changed.
		for (int index = 0; index < go.transform.childCount; index++)
		{
			GameObject child = go.transform.GetChild(index).gameObject;
			if (child.activeSelf != is_enable)
			{
				child.SetActive(is_enable);
				ret = true;
			}
		}
		return ret;
	}

	public static Vector3 GoGetLocalPos(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.localPosition;
	}
	public static void GoSetLocalPos(GameObject go, Vector3 pos)
	{
		if (!go) return;
		
		go.transform.localPosition = pos;
	}
	public static Vector3 GoGetWorldPos(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.position;
	}
	public static void GoSetWorldPos(GameObject go, Vector3 pos)
	{
		if (!go) return;
		
		go.transform.position = pos;
	}


	public static Vector3 GoGetLocalScale(GameObject go)
	{
		// A missing object reports unit scale, the neutral value for scale, while the position and
		// angle getters report zero.
		if (!go) return Vector3.one;
		
		return go.transform.localScale;
	}
	public static void GoSetLocalScale(GameObject go, Vector3 scale)
	{
		if (!go) return;
		
		go.transform.localScale = scale;
	}
	public static Vector3 GoGetLocalEulerAngles(GameObject go)
	{
		if (!go) return Vector3.zero;
		
		return go.transform.localEulerAngles;
	}
	public static void GoSetLocalEulerAngles(GameObject go, Vector3 euler_angles)
	{
		if (!go) return;
		
		go.transform.localEulerAngles = euler_angles;
	}


	public static bool GoSetParent(GameObject go, GameObject go_parent, Vector3 pos, Vector3 scale, float angle = 0)
	{
		if (!go) return false;

		// A null go_parent detaches go to the scene root; in both cases the local values below
		// then define the placement.
		if (go_parent)
		{
			go.transform.parent = go_parent.transform;
		}
		else
		{
			go.transform.parent = null;
		}

		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		go.transform.localEulerAngles = new Vector3(0,0,angle);
		return true;
	}
	public static bool GoSetParent(GameObject go, GameObject go_parent, Vector3 pos)
	{
		return GoSetParent(go, go_parent, pos, Vector3.one, 0);
	}
	public static bool GoSetParent(GameObject go, GameObject go_parent)
	{
		return GoSetParent(go, go_parent, Vector3.zero, Vector3.one, 0);
	}
	
	public static GameObject GoFindChild(GameObject go, string child_name)
	{
		if (child_name == null) return null;
		if (!go) return null;
		
		// Transform.Find matches a direct child by name or a slash-separated path; deeper
		// descendants need the full path.
		Transform child = go.transform.Find(child_name);
		if (child)
		{
			return child.gameObject;
		}
		return null;
	}
	public static T ComponentFindChild<T>(GameObject go, string child_name)
	{
		GameObject child = GoFindChild(go, child_name);
		// A missing child yields default(T), which is null for reference types.
		if (!child) return default(T);

		return (T)(object)child.GetComponent(typeof(T));
	}

	//===================
	//  NGUI
	//===================
	public static bool GoIsEnableButton(GameObject go)
	{
		if (!go) return false;
		
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
		{
			// A GameObject without a UIButton reads as disabled.
			return button.isEnabled;
		}
		return false;
	}
	public static bool GoEnableButton(GameObject go, bool is_enable)
	{
		if (!go) return false;
		
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = is_enable;
			// Returns true only when a UIButton was found and updated.
			return true;
		}
		return false;
	}
	
	// RPC(この方法で登録するとインスペクタに見えないので注意)
	public static bool GoSetCallBackButtonOnClickEvent(GameObject go, MonoBehaviour target, string method_name)
	{
		if (!go) return false;
		if (!target) return false;
		if (method_name == null) return false;
		
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
		{
			// Clearing first makes method_name the only click handler, replacing any set earlier
			// by code or the inspector.
			button.onClick.Clear();
			EventDelegate.Add(button.onClick, new EventDelegate(target, method_name));
			return true;
		}
		return true;
	}

	// UILabel
	public static bool GoSetLabelText(GameObject go, string text)
	{
		if (!go) return false;
		if (text == null) return false;
		
		UILabel label = go.GetComponent<UILabel>();
		if (label != null)
		{
			label.text = text;	// ※事前にlabelに.staticTextが入っている必要がある
			return true;
		}
		return false;
	}

	public static void GoSetDepthUIPanel(GameObject go, int depth)
	{
		if (!go) return;
		
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.depth = depth;
		}
	}


	public static void GoSetUISprite(GameObject go, string spr_name, string atlas_path = null, bool is_pixel_perfect = false)
	{
		if (!go) return;
		// A null or empty name leaves the sprite unchanged.
		if (String.IsNullOrEmpty(spr_name)) return;
		
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite == null) return;
		
		// With a null atlas_path the sprite keeps its current atlas; a failed load returns before
		// anything is changed.
		if (atlas_path != null)
		{
			UIAtlas atlas = Resources.Load<UIAtlas>(atlas_path);		// Resources読み込みに適当なAtlasを読み込んで事前登録
			if (atlas == null) return;
			sprite.atlas = atlas;
		}
		
		List<UISpriteData> sprite_list = sprite.atlas.spriteList;
		if (sprite_list == null) return;

		// If no entry in the atlas's sprite list compares equal to spr_name, spriteName is not
		// changed and MakePixelPerfect is not called.
		foreach (UISpriteData sprite_data in sprite_list)
		{
			if (spr_name.CompareTo(sprite_data.name) == 0)
			{
				sprite.spriteName = sprite_data.name;
				
				if (is_pixel_perfect)
				{
					sprite.MakePixelPerfect();
				}
				break;
			}
		}
		return;
	}
	// ゲージ系
	public static void GoSetFillAmountUISprite(GameObject go, float fill_amount)
	{
		if (!go) return;
		
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite == null) return;
		
		sprite.fillAmount = fill_amount;
	}
	
	// スライダー系
	public static void GoSetValueUISlider(GameObject go, float value)
	{
		if (!go) return;
		
		UISlider slider = go.GetComponent<UISlider>();
		if (slider == null) return;
		
		slider.value = value;
	}


	// UIWidget系（label, spriteなど
	public static void GoSetDepthWidget(GameObject go, int depth)
	{
		if (!go) return;
		
		// GetComponentsInChildren also returns widgets on go itself, so the whole subtree ends at
		// one depth.
		UIWidget[] widget_list = go.GetComponentsInChildren<UIWidget>(true);	// (true=なんか※非アクティブも含むそうです
		foreach (UIWidget widget in widget_list)
		{
			widget.depth = depth;
		}
	}
	public static void GoAddDepthWidget(GameObject go, int depth)
	{
		if (!go) return;
		
		UIWidget[] widget_list = go.GetComponentsInChildren<UIWidget>(true);	// (true=なんか※非アクティブも含むそうです
		foreach (UIWidget widget in widget_list)
		{
			// Adds an offset instead of overwriting, so relative order inside the subtree is kept:
			// depths 3 and 5 with depth 10 become 13 and 15.
			widget.depth += depth;
		}
	}



	// ScrollView
	public static void GoScrollViewReset(GameObject go)
	{
		if (!go) return;
		
		UIScrollView scroll_view = go.GetComponent<UIScrollView>();
		if (scroll_view != null)
		{
			// Skipped silently when go has no UIScrollView; the grid reset below behaves the same
			// way.
			scroll_view.ResetPosition();
		}
	}

	// Grid
	public static void GoGridReset(GameObject go)
	{
		if (!go) return;
		
		UIGrid grid = go.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
	}
	


	
	//===================
	//  乱数
	//===================
	public static void RandReset(int seed = 0)
	{
		// Seed 0 means "use Environment.TickCount", so a caller cannot request the literal seed 0.
		if (seed == 0)
		{
			UnityEngine.Random.seed = Environment.TickCount;
		}
		else
		{
			UnityEngine.Random.seed = seed;
		}
	}
	public static int RandGet(int max)		// 0 ～ max-1
	{
		// Range(int,int) excludes its max, so RandGet(5) gives 0 to 4; a max of 1 or less returns
		// 0 without touching the generator.
		if (max <= 1) return 0;

		return UnityEngine.Random.Range(0, max);
	}
	public static float RandGet(float max)		// 0 ～ max
	{
		if (max <= 0) return 0;

		// Range(float,float) includes its max, unlike the int overload.
		return UnityEngine.Random.Range(0, max);
	}

	public static int RandRange(int min, int max)
	{
		// Swapping lets callers pass the bounds in either order.
		if (min > max)
		{
			int tmp = min;
			min = max;
			max = tmp;
		}
		
		// max+1 makes the upper bound inclusive for ints: RandRange(1,3) yields 1, 2 or 3.
		return UnityEngine.Random.Range(min, max+1);
	}
	public static float RandRange(float min, float max)
	{
		if (min > max)
		{
			float tmp = min;
			min = max;
			max = tmp;
		}
		
		return UnityEngine.Random.Range(min, max);
	}
	public static bool RandPer(int per)
	{
		// intではなく100が1000でも運用できるなら1000で。
		int rand = UnityEngine.Random.Range(0,100);

		// rand runs 0 to 99, so per acts as a percentage: per 30 succeeds for 30 of the 100
		// values, per 0 or less never succeeds, per 100 or more always does.
		if (rand < per) return true;
		return false;
	}

	//===================
	//  角度
	//===================
	// 角度の正規化(０～３５９のみ
	public static float AngleNormalize(float angle)
    {
		// Splits off the fraction so the loops step whole degrees; e.g. -30.5 floors to -31 with
		// fraction 0.5, -31 becomes 329, and the result is 329.5, in the range 0 up to but not
		// including 360.
		int iangle = Mathf.FloorToInt(angle);
		float num = angle - iangle;

		for ( ; iangle < 0; iangle += 360) {}
		for ( ; iangle >= 360; iangle -= 360) {}
		
		return iangle + num;
    }
	
	// [角度] deg:yの正が[0]（UNIT） → angle:yの正が[90]（右が０度で真上が９０）
	public static float Degree2Angle(float degree)
	{
		// Shifts by -90 so that an atan2 degree (0 along +x, 90 along +y) becomes this file's
		// angle: +y becomes 0 and -x becomes 90.
		return AngleNormalize(degree - 90);
	}
	
	// angle2degree
	public static float Angle2Degree(float angle)
	{
		// Inverse of Degree2Angle: angle 0 becomes 90 degrees, i.e. +y in atan2 terms.
		return AngleNormalize(angle + 90);
	}

	// 度数⇔ラジアン
	public static float Angle2Radian(float angle)
	{
		// 57.29578 is degrees per radian. Returns a standard math radian for a file angle, so
		// angle 0 gives about 1.5708 (pi/2).
		return Angle2Degree(angle) * (1.0f/57.29578f);
	}
	public static float Radian2Angle(float radian)
	{
		// Inverse of Angle2Radian: 1.5708 radians becomes 90 degrees, minus 90, giving angle 0.
		return Degree2Angle(radian * 57.29578f);;
	}
	
	
	// 角度計算（数学用
	public static float Degree3(Vector3 src_pos, Vector3 dst_pos)
	{
		// 数学座標系の角度（ラジアン, atan2用）
		float dx = dst_pos.x - src_pos.x;
		float dy = dst_pos.y - src_pos.y;
		
		// Atan2 gives -180 to 180 degrees counterclockwise from +x; e.g. dst one unit above src
		// gives 90. The result is not normalized.
		return Mathf.Atan2(dy, dx) * 57.29578f;
	}
	public static float DegreeXZ(Vector3 src_pos, Vector3 dst_pos)
	{
		// 上から見下ろせば同じ。
		float dx = dst_pos.x - src_pos.x;
		// z plays the role of y, for positions on a horizontal plane seen from above.
		float dy = dst_pos.z - src_pos.z;
		
		return Mathf.Atan2(dy, dx) * 57.29578f;
	}
	public static float Degree2(Vector2 src_pos, Vector2 dst_pos)
	{
		// 数学座標系の角度（ラジアン, atan2用）
		float dx = dst_pos.x - src_pos.x;
		float dy = dst_pos.y - src_pos.y;
		
		return Mathf.Atan2(dy, dx) * 57.29578f;
	}

	public static float Angle3(Vector3 src_pos, Vector3 dst_pos)
	{
		// dst straight above src: Degree3 gives 90, which becomes 0; dst to the left: 180 becomes
		// 90.
		return Degree2Angle(Degree3(src_pos, dst_pos));
	}
	public static float AngleXZ(Vector3 src_pos, Vector3 dst_pos)
	{
		return Degree2Angle(DegreeXZ(src_pos, dst_pos));
	}
	public static float Angle2(Vector2 src_pos, Vector2 dst_pos)
	{
		return Degree2Angle(Degree2(src_pos, dst_pos));
	}

	
	// 角度から先を計算
	public static Vector3 Point3(Vector3 origin, float angle, float dist)
	{
		// Angle2Radian undoes the -90 shift, so Point3 inverts Angle3: angle 0 gives cos about 0
		// and sin 1, moving dist along +y; angle 90 moves along -x. z is copied from origin
		// unchanged.
		float radian = Angle2Radian(angle);
		
		Vector3 pos = new Vector3(origin.x, origin.y, origin.z);
		pos.x += dist * Mathf.Cos(radian);
		pos.y += dist * Mathf.Sin(radian);

		return pos;
	}
	public static Vector3 Point3(float angle, float dist)
	{
		return Point3(Vector3.zero, angle, dist);
	}
	public static Vector3 PointXZ(Vector3 origin, float angle, float dist)
	{
		float radian = Angle2Radian(angle);
		
		Vector3 pos = new Vector3(origin.x, origin.y, origin.z);
		pos.x += dist * Mathf.Cos(radian);
		// Same as Point3, but the offset goes into x and z, so it inverts AngleXZ and keeps
		// origin.y.
		pos.z += dist * Mathf.Sin(radian);

		return pos;
	}
	public static Vector3 PointXZ(float angle, float dist)
	{
		return PointXZ(Vector3.zero, angle, dist);
	}

	public static Vector2 Point2(Vector2 origin, float angle, float dist)
	{
		float radian = Angle2Radian(angle);
		
		// Two-dimensional form of Point3; it inverts Angle2.
		Vector2 pos = new Vector2(origin.x, origin.y);
		pos.x += dist * Mathf.Cos(radian);
		pos.y += dist * Mathf.Sin(radian);
		
		return pos;
	}
	public static Vector2 Point2(float angle, float dist)
	{
		return Point2(Vector2.zero, angle, dist);
	}

	
	
}
