/*
 * Shows a connection indicator through static calls that play "StartConnection" or
 * "FinishConnection" on the instance registered in Start. Two static flags control it. A normal
 * request is ignored while one is already showing. While a forced request from ForcingPlayRequest
 * is active, both normal calls are ignored until ForcingPlayFinish clears the flag.
 */
using UnityEngine;


/// <summary>
/// コネクションパネル
/// </summary>
public class ConnectionPanel : MonoBehaviour {
    private static ConnectionPanel mInstance;
    private static bool mIsRequesting;
    private static bool mIsPurchaseReq;

    private GameObject mInputStealer;

    public GameObject inputStealer{
        get{
            if( mInputStealer == null ){
                mInputStealer = transform.Find("InputStealer").gameObject;
            }
                return mInputStealer;
        }
    }
	

	public Animator iAnimator;
	public Animator animator{
		get {
			if (iAnimator == null) {
				iAnimator = GetComponent<Animator>();
			}
			return iAnimator;
		}
	}

        /// <summary>
        /// 開始。
        /// </summary>
        void Start()
        {
            // Every static call needs Start to have run first, because it goes through this
            // instance.
            mInstance = this;
            mIsRequesting = false;
            mIsPurchaseReq = false;
        }

        public static void PlayRequest()
        {
            if (mIsPurchaseReq)
                return;
            if (mIsRequesting)
                return;
                mIsRequesting = true;
               mInstance. animator.Play("StartConnection");
        }
        public static void PlayFinish()
        {
            if (mIsPurchaseReq)
                return;
            mIsRequesting = false;
                // The finish animation plays even if no request was started.
                mInstance.animator.Play("FinishConnection");
        }
        public static void ForcingPlayRequest()
        {
            mIsPurchaseReq = true;
            mInstance.animator.Play("StartConnection");
        }
        public static void ForcingPlayFinish()
        {
            mInstance.animator.Play("FinishConnection");
            mIsPurchaseReq = false;
        }
}
