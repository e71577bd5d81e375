/*
 * Runs the press-and-release gacha machine and then shows the result animation. Init shows one of
 * three eggs by the result's performance value and connects the child collider. OnPress plays the
 * push or the release animation. Update then waits for the egg animation to end and builds the
 * result animation and the skip button. The state moves from PUSH to OUT to FINISH, and Update
 * acts only in OUT, so the result is built once.
 */
using UnityEngine;


public class GachaAction : GMonoBehaviour
{
	
	private enum eState
	{
		INVALID,
		IDLE,
		PUSH,
		OUT,
		FINISH
	}


	private GameObject mEggA = null;
	private GameObject mEggB = null;
	private GameObject mEggC = null;


	private GameObject eggA
	{
		get
		{
			if(mEggA == null)
			{
				mEggA = transform.FindChild("Egg/EggA").gameObject;
			}
			return mEggA;
		}
	}
	private GameObject eggB
	{
		get
		{
			if(mEggB == null)
			{
				mEggB = transform.FindChild("Egg/EggB").gameObject;
			}
			return mEggB;
		}
	}
	private GameObject eggC
	{
		get
		{
			if(mEggC == null)
			{
				mEggC = transform.FindChild("Egg/EggC").gameObject;
			}
			return mEggC;
		}
	}
	private Animator mAnimator = null;


	private GachaTypes.GachaResultData mResultdata;
	private GachaManager mManager = null;
	private eState mEState = eState.INVALID;

	public void Init(GachaTypes.GachaResultData resultData, GachaManager manager)
	{
		mManager = manager;
		mResultdata = resultData;

		eggA.SetActive(false);
		eggB.SetActive(false);
		eggC.SetActive(false);
		mAnimator = GetComponent<Animator>();
		// All three eggs are hidden first, so only one stays active: performance 2 shows EggA, 5
		// shows EggB, and 7 or more shows EggC.
		if(resultData.performance <= 3)
		{
			eggA.SetActive(true);
		}
		else if(resultData.performance <= 6)
		{
			eggB.SetActive(true);
		}
		else
		{
			eggC.SetActive(true);
		}

		// The collider passes its press events back to OnPress.
		transform.GetComponentInChildren<GachaActionCollider>().Init(this);
	}

	public void OnPress(bool isPress)
	{
		if(isPress)
		{
			transform.GetComponent<Animator>().Play("GachaActionPushHandle");
			mEState = eState.PUSH;
		}
		else
		{
			transform.GetComponent<Animator>().Play("GachaActionPushOut");
			mEState = eState.OUT;
		}
	}

	void Update()
	{
		if(mEState != eState.OUT)
			return;
		AnimatorStateInfo animeState = mAnimator.GetCurrentAnimatorStateInfo(0);
		// normalizedTime reaches 1 when the clip ends, and the name check means only the end of
		// GachaActionPutEgg counts.
		if(animeState.normalizedTime >= 1.0f && animeState.IsName("GachaActionPutEgg"))
		{
			Transform AnimTransform = transform.parent.FindChild("AnimParent");
			// The prefab name ends with the performance number, so performance 4 loads GachaAnim4
			// from the current course's bundle.
			string prefabName = "GachaAnim"+mResultdata.performance;

			HeaderAccessor.headerUIObject.SetActive(false);
			GameObject resultAnim = ABLoader.Load<GameObject>("Event/"+mManager.GetCurrentCourse().prefab_name, prefabName);

			Transform anim = resultAnim.transform;
			anim.parent = AnimTransform;
			anim.localPosition = Vector3.zero;
			anim.localScale = Vector3.one;

			GachaResultAnim resultAnimParent = resultAnim.GetComponent<GachaResultAnim>();
			resultAnimParent.Init(mManager);

			Transform button = transform.parent.FindChild("AnimParent/SkipButton");
			button.gameObject.SetActive(true);
			anim.gameObject.SetActive(true);
			// Leaving OUT stops Update from loading the result animation a second time.
			mEState = eState.FINISH;
		}
	}

	public void PlayPutSE()
	{
		globalObject.soundManager.PlaySE("pon", false, false);
	}
}
