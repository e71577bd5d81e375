/*
 * Init shows the object and starts the ReadyBalloon animation on ReadyCook's Sprite child; UnInit
 * hides it.
 */
using UnityEngine;

public class CommandEgg : GMonoBehaviour
{
	private GameObject mReadyCook;
	private GameObject readyCook
	{
		get {
			if( mReadyCook == null ) {
				mReadyCook = transform.FindChild("ReadyCook").gameObject;
			}
			return mReadyCook;
		}
	}

	// Use this for initialization
	void Awake()
	{

		// Cached early; the property looks the child up again only if this field is null.
		mReadyCook = transform.FindChild ("ReadyCook").gameObject;
	}

	public void Init()
	{
		gameObject.SetActive(true);

		readyCook.transform.FindChild("Sprite").GetComponent<Animator>().Play("ReadyBalloon");
	}

	public void UnInit()
	{
		gameObject.SetActive(false);
	}
}
