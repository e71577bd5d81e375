/*
 * Lights digit sprites for a calorie number, least significant digit first, with a separator
 * before the fourth digit.
 */
using UnityEngine;

public class Calory : MonoBehaviour {

	public void Init( int num ) {
		if( num <= 0 ) {
			UISprite sprite = transform.FindChild ("Grid/1_digit").GetComponent<UISprite> ();
			sprite.gameObject.SetActive (true);
			sprite.spriteName = "BentoCalorie0";
			return;
		}
		int calory = num;

		// This is the digit count; digit i is then (num mod 10^i) / 10^(i-1). For example, 1234
		// gives 4, 3, 2, 1 and turns on 3_camma, while zero or less shows a single 0.
		int dif = ( int )( Mathf.Log10( ( float )calory ) + 1.0f );

		for( int i = 1; i <= dif; ++i ) {
			if( i % 4 == 0 ) {
				transform.FindChild( "Grid/" + ( i - 1 ) + "_camma" ).gameObject.SetActive( true );
			}
			UISprite sprite = transform.FindChild( "Grid/" + i + "_digit").GetComponent<UISprite>();
			sprite.gameObject.SetActive( true );
			int buff = calory % ( int )Mathf.Pow( 10.0f, ( float )i );
			if( i > 1 ) {
				buff /= ( int )Mathf.Pow( 10.0f, ( float )( i - 1 ) );
			}
			sprite.spriteName = "BentoCalorie" + buff;
		}
	}
	void Start () {
	}
}
