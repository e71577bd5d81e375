/*
 * Base class for shop item buttons. It caches its own Animator, its child named PurchasedIcon and
 * the scene's ShopManager component, each looked up on first access and then reused.
 */
using UnityEngine;

public class BaseButtonShopItem : GMonoBehaviour {
    // cache
	protected Animator mPurchasedIconAnimation;	
	protected Animator purchasedIconAnimation { get { if( mPurchasedIconAnimation == null ) { mPurchasedIconAnimation = GetComponent<Animator>(); } return mPurchasedIconAnimation; } }
    protected GameObject mPurchasedIcon;
    /// <summary>
    /// If no child named PurchasedIcon exists, FindChild returns null and reading gameObject
    /// throws.
    /// </summary>
    public GameObject purchasedIcon { get { if( mPurchasedIcon == null ) { mPurchasedIcon = transform.FindChild( "PurchasedIcon" ).gameObject; } return mPurchasedIcon; } }
    protected ShopManager mShopManager;
    protected ShopManager shopManager { get { if( mShopManager == null ) { mShopManager = GameObject.Find( "ShopManager" ).GetComponent<ShopManager>(); } return mShopManager; } }
    protected Constants.SHOP_CATEGORY shopCategory;

    /// <summary>
    /// Empty hook for subclasses to override.
    /// </summary>
    public virtual void Init() {
    }

    // 購入アイコンのアニメーションを再生
    public virtual void PlayPurchasedIconAnimation() {
        // The icon is activated before its Animator plays, because an Animator on an inactive
        // object does not run.
        purchasedIcon.SetActive( true );
        Animator anim = purchasedIcon.GetComponent<Animator>();
        anim.Play( "PurchasedIcon" );
    }
}
