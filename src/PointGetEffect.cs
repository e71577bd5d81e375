/*
 * Drives a floating point-gain label. Init writes the value as "+n", or as "+nGC" in the overload
 * that takes a parent, and sets unit scale; that overload also reattaches the label under the
 * parent and shifts its position tween by the given offset. Delete destroys it.
 */
using UnityEngine;

public class PointGetEffect : MonoBehaviour {
	private UILabel mPointLabel;
	protected UILabel pointLabel {
		get {
			if (mPointLabel == null ) {
				mPointLabel = GetComponent<UILabel>();
			}
			return mPointLabel;
		}
	}

	public void Delete()
	{
		Destroy (gameObject);
	}

	public void Init(int value)
	{
		//GCエフェクトのテキスト指定
		pointLabel.text = "+" + value.ToString ();

		//起点となるGameObjectの座標取得、TagNameGCPointObjEx01
		Vector3 originPos = transform.localPosition;

		// The local position is written back unchanged, so only the unit scale changes the label
		// here.
		transform.localPosition = originPos;
		transform.localScale = Vector3.one;
	}

	public void Init(int value , GameObject parent , Vector3 localPos)
	{
		//GCエフェクトのテキスト指定
		pointLabel.text = "+" + value.ToString () + "GC";

		//起点となるGameObjectの座標取得、TagNameGCPointObjEx01
		Vector3 originPos = transform.localPosition;

		//親に指定してから座標を指定しなおさないとスケールがおかしくなる
		//親GameObjectの子として指定
		transform.parent =  parent.transform;

		//子要素とした後に、元の座標に再度書き込みを行う
		transform.localPosition = originPos;
		// Unit scale is forced after reparenting so the parent's scale does not carry over to the
		// label.
		transform.localScale = Vector3.one;
		//マップに置く場合の座標調整
		TweenPosition mapPositionEffect = gameObject.GetComponent<TweenPosition>();
		// Both tween ends move by localPos, so the motion keeps its shape but starts at the map
		// spot: (0,0)->(0,50) with localPos (100,20) becomes (100,20)->(100,70). A TweenPosition
		// must be on this object.
		mapPositionEffect.from = mapPositionEffect.from + localPos;
		mapPositionEffect.to = mapPositionEffect.to + localPos;
	}
}
