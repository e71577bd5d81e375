using UnityEngine;

/// <summary>
/// UISpriteのfillAmount（円形に塗りつぶしてくアニメーション）を管理するモジュールClass
/// </summary>
public class SpriteFill : MonoBehaviour {
	// Use this for initialization
	void Start () {
		SetFillAngle (0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Takes a fill fraction from 0 to 1, not degrees; Start sets half fill.
	/// </summary>
	public void SetFillAngle(float fillAmount)
	{
		UISprite sprite = gameObject.GetComponent<UISprite> ();
		sprite .fillAmount  = fillAmount;
	}
}
