/*
 * Runs a food grid panel and caches the grid, scroll view and background colliders found by child
 * path. Each frame it turns scrolling on only when the grid has more than eight children. While
 * the manager reports a drag, it widens the background box collider so a dragged item is detected
 * across that width. Otherwise it restores the width recorded in Start.
 */
using UnityEngine;

public class FoodPanel : MonoBehaviour
{
	private const float MOVING_COLLIDER_WIDTH = 10000f;

	private const int SCROLL_ENABLE_NUM = 8;

	private UIGrid					mGrid;
	private Collider				mPanelCollider;
	private BoxCollider				mPanelBoxCollider;
	private UISprite				mPanelSprite;
	private UIScrollView			mUIScrollView;
	private float					mDefaultScrollColliderWidth;

	private UIGrid grid
	{
		get
		{
			if( mGrid == null )
			{
				mGrid = transform.FindChild( "Pivot/Panel/Grid" ).GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}

	private Collider panelCollider
	{
		get
		{
			if( mPanelCollider == null )
			{
				mPanelCollider = transform.FindChild( "Pivot/BG" ).GetComponent<Collider>();
			}
			return mPanelCollider;
		}
	}

	private BoxCollider panelBoxCollider
	{
		get
		{
			if( mPanelBoxCollider == null )
			{
				mPanelBoxCollider = transform.FindChild( "Pivot/BG" ).GetComponent<BoxCollider>();
			}
			return mPanelBoxCollider;
		}
	}

	private UISprite panelSprite
	{
		get
		{
			if( mPanelSprite == null )
			{
				mPanelSprite = transform.FindChild( "Pivot/BG" ).GetComponent<UISprite>();
			}
			return mPanelSprite;
		}
	}

	public UIGrid GetGrid()
	{
		return grid;
	}

	public Collider GetCollider()
	{
		return panelCollider;
	}

	private UIScrollView uiScrollView
	{
		get
		{
			if( mUIScrollView == null )
			{
				mUIScrollView = transform.FindChild( "Pivot/Panel" ).GetComponent<UIScrollView>();
			}
			return mUIScrollView;
		}
	}

    void Start()
    {
		// This width is recorded once, before any widening, so the restore branch in Update goes
		// back to the original width.
		mDefaultScrollColliderWidth = panelBoxCollider.size.x;
    }

	void Update()
	{
		// アイテム数が一定以下なら、スクロールしない
		uiScrollView.enabled = ( SCROLL_ENABLE_NUM < grid.gameObject.transform.childCount );

		// 動かしているときは、幅を感知域にする
		if( LunchBoxManager.GetInstance().isMoving )
		{
			panelBoxCollider.size = new Vector2( MOVING_COLLIDER_WIDTH, panelBoxCollider.size.y );
		}
		else
		{
			panelBoxCollider.size = new Vector2( mDefaultScrollColliderWidth, panelBoxCollider.size.y );
		}
	}
}
