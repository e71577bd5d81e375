/*
 * Shows a time reduction as up to three digit sprites plus a minus sign; each sprite is found by
 * child name on first use and cached. Init splits the value into digits, picks sprite names from
 * them, hides leading zero digits and moves the minus sign into the slot of the last hidden digit
 * so it sits beside the first shown digit. Delete destroys the whole effect.
 */
using UnityEngine;

public class MinusTimeEffect : MonoBehaviour {
	//1桁目のスプライト
	private UISprite mOneDigitSprite;
	protected UISprite oneDigitSprite {
		get {
			if (mOneDigitSprite == null ) {
				// The named child must exist, otherwise GetComponent is called on null and throws;
				// the three lookups below follow the same rule.
				mOneDigitSprite = transform.FindChild( "OneDigit" ).GetComponent<UISprite>();
			}
			return mOneDigitSprite;
		}
	}

	//2桁目のスプライト
	private UISprite mTwoDigitSprite;
	protected UISprite twoDigitSprite {
		get {
			if (mTwoDigitSprite == null ) {
				mTwoDigitSprite = transform.FindChild( "TwoDigit" ).GetComponent<UISprite>();
			}
			return mTwoDigitSprite;
		}
	}

	//3桁目のスプライト
	private UISprite mThreeDigitSprite;
	protected UISprite threeDigitSprite {
		get {
			if (mThreeDigitSprite == null ) {
				mThreeDigitSprite = transform.FindChild( "ThreeDigit" ).GetComponent<UISprite>();
			}
			return mThreeDigitSprite;
		}
	}

	//マイナス
	private UISprite mMinusSprite;
	protected UISprite minusSprite {
		get {
			if (mMinusSprite == null ) {
				mMinusSprite = transform.FindChild( "MinusSprite" ).GetComponent<UISprite>();
			}
			return mMinusSprite;
		}
	}


	public void Init( int value )
	{
		// Only the last three decimal digits are shown: 1234 gives 4, 3 and 2, and 45 gives 5, 4
		// and 0.
		int one_digit = value % 10;
		int two_digit = (value / 10) % 10;
		int three_digit = (value / 100) % 10;

		oneDigitSprite.spriteName = "Second"+one_digit;
		twoDigitSprite.spriteName = "Second"+two_digit;
		threeDigitSprite.spriteName = "Second"+three_digit;

		// A zero hundreds digit hides that sprite and puts the minus sign where it was.
		if( three_digit <= 0 )
		{
			threeDigitSprite.gameObject.SetActive(false);
			minusSprite.transform.localPosition = threeDigitSprite.transform.localPosition;
		}

		// Checked after the hundreds case so the minus sign ends in the tens slot: for 7 it first
		// moves to the hundreds position, then to the tens position, leaving only Second7 and the
		// sign; 0 still shows Second0.
		if( two_digit <= 0 && three_digit <= 0 )
		{
			twoDigitSprite.gameObject.SetActive(false);
			minusSprite.transform.localPosition = twoDigitSprite.transform.localPosition;
		}
	}

	public void Delete()
	{
		Destroy(gameObject);
	}
}
