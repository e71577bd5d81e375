/*
 * Each frame, sizes this object's sprite to the scaled size of a sibling sprite named Egg, padded
 * by half of this sprite's border, and places the child "button" relative to that size. Lookups
 * are cached on first access, and nothing happens while no Egg sibling exists.
 */
using UnityEngine;

//表示サイズスクリプト
public class LunchboxHelpScale : MonoBehaviour
{
	private UISprite mPanelSprite = null;
	UISprite panelSprite{
		get{
			if(mPanelSprite == null)
				mPanelSprite = gameObject.GetComponent<UISprite>();
			return mPanelSprite;
		}
	}
	private UISprite mEggSprite = null;
	UISprite eggSprite{
		get{
			if(mEggSprite == null){
				Transform childTransform = transform.parent.FindChild("Egg");
				if(childTransform != null){
				mEggSprite = childTransform.gameObject.GetComponent<UISprite>();	
				}
			}
			return mEggSprite;
		}	
	}
	private Transform mOperationButton = null;
	Transform operationButton
	{
		get{
			if(mOperationButton == null)
				mOperationButton = transform.FindChild("button");
			return mOperationButton;
		}	
	}
	void Update ()
	{
		if(eggSprite != null){
			// Example: Egg width 200 at x scale 1.5 gives 300; with border.x 40 the panel becomes
			// 320 wide.
			int panelWidth = (int)((float)eggSprite.width * eggSprite.gameObject.transform.localScale.x);
			int panelHeight = (int)((float)eggSprite.height * eggSprite.gameObject.transform.localScale.y);
			panelSprite.width = panelWidth + (int)(panelSprite.border.x*0.5f);
			panelSprite.height = panelHeight + (int)(panelSprite.border.y*0.5f);

			// Half the panel size minus a quarter of the border on each axis, e.g. 320 wide with
			// border.x 40 gives x = 160 - 10 = 150.
			operationButton.transform.localPosition = new Vector2(panelSprite.width*0.5f-(0.5f*panelSprite.border.x*0.5f)
			,panelSprite.height*0.5f-(0.5f*panelSprite.border.y*0.5f));
		}
	}
}
