/*
 * Spawns minus-time effects as children of this object and clears them all at once; each spawn
 * loads the effect prefab, reparents it while keeping the prefab's own local position and scale,
 * and hands the value to its Init.
 */
using UnityEngine;

public class MinusTimeEffects : MonoBehaviour {

	/// <summary>
	/// マイナスエフェクトの生成.
	/// </summary>
	public void CreateMinusTimeEffect( int minusTimeValue, bool isCritical)
	{
		GameObject o = GameObject.Instantiate(Resources.Load("Scenes/Home/MinusTimeEffect")) as GameObject;
		
		// 座標情報を保持する
		Vector3 pos   = o.transform.localPosition;
		Vector3 scale = o.transform.localScale;
		
		// Local情報だと親が変わると座標がずれるため
		o.transform.parent     = this.transform;
		
		// Local情報だと座標が変わるのでもとに戻す
		o.transform.localPosition = pos;
		o.transform.localScale    = scale;

		// クリティカルならスケール値を変更
		if (isCritical) {
			// Critical hits use unit scale instead of the prefab's scale.
			o.transform.localScale = Vector3.one;
		}

		o.GetComponent<MinusTimeEffect> ().Init (minusTimeValue);
	}

	public void DeleteEffects()
	{
		// Destroy takes effect at the end of the frame, so destroying children inside this loop
		// does not disturb the iteration.
		foreach(Transform obj in this.transform) {
			Destroy(obj.gameObject);
		}
	}
}
