/*
 * Explains why a secret egg or a locked recipe is not yet available. Init chooses the egg or
 * recipe branch by type, fills the title and unlock-condition labels from static data, and
 * registers BackButton with the dispatcher. For an egg, the character image is shown as a black
 * silhouette. The labels and the icon are looked up by child path on first use and then cached.
 */
using UnityEngine;

public class PopupSimpleLock : PopupController {

	public enum eLockObjectType
	{
		SECRET_EGG,
		LOCK_RECIPE,
	}

	UILabel mTitleLabel;
	UILabel mConditionLabel;
	UISprite mItemIcon;

	///<summary>
	///初期化します
	///</summary>
	public void Init( eLockObjectType type, int id )
	{
		switch( type )
		{
		case eLockObjectType.SECRET_EGG:
			InitEgg( id );
			break;

		case eLockObjectType.LOCK_RECIPE:
			InitRecipe( id );
			break;
		default:
			// Cannot be reached with the two enum values; it logs, and the back button is still
			// registered below.
			Debug.LogError( "ありえないステート:" + type.ToString() );
			break;
		}

		BackButtonDispatcher.Add( this.BackButton , false );
	}

	public void BackButton()
	{
		Close();
	}

	///<summary>
	///閉じるボタン
	///</summary>
	public void OnCloseButton()
	{
		// Ignored unless popupState is IDLE.
		if (popupState != ePopupState.IDLE)
		{
			return;
		}
		Close();
		// Unlike BackButton, the close button must also pop the dispatcher entry added in Init.
		BackButtonDispatcher.Pop();
	}

	///<summary>
	///たまごないのテキストをセット
	///</summary>
	void InitEgg( int eggId )
	{
		//非表示条件
		s_egg.Record eggData = StaticDataLoader.GetEggDataById( eggId );
		// The egg's recipe supplies the hidden-condition type and value shown in the condition
		// label.
		s_cooking_recipes.Record eggRecipe = StaticDataLoader.GetRecipeDataByRecipeId( eggData.recipe_id );

		titleLabel.text = StaticDataLoader.GetEggNameById(eggId);
		conditionLabel.text = GDUtillity.GetCurrentHiddonText( ( Constants.eHiddenRecipeType )eggRecipe.hidden_egg_type, eggRecipe.hidden_union_int );
		//画像
		itemIcon.spriteName = "Chara_" + StaticDataLoader.GetEggDataById ( eggId ).image_id.ToString( "D3" );
		itemIcon.atlas = globalObject.atlases.GetGudetamaAtlasSmall( itemIcon.spriteName );
		itemIcon.MakePixelPerfect();
		// A black tint turns the sprite into a silhouette.
		itemIcon.color = Color.black;
	}

	///<summary>
	///レシピねのテキストをセット
	///</summary>
	void InitRecipe( int recipeId )
	{
		s_cooking_recipes.Record mCookringRecipe = StaticDataLoader.GetRecipeDataByRecipeId( recipeId );

		// The cookware name and the recipe name are joined with no separator.
		titleLabel.text = StaticDataLoader.GetCookwareNameById(mCookringRecipe.coock_ware) + StaticDataLoader.GetRecipeNameByRecipeId(recipeId);
		// Locked recipes always use SILVER_COMP, with the recipe id as the condition value.
		conditionLabel.text = GDUtillity.GetCurrentHiddonText( Constants.eHiddenRecipeType.SILVER_COMP, recipeId );
	}

	UILabel titleLabel
	{
		get
		{
			if ( mTitleLabel == null )
			{
				mTitleLabel = this.transform.FindChild( "TransformObject/LabelName" ).GetComponent<UILabel>();
			}
			return mTitleLabel;
		}
	}
	
	UILabel conditionLabel
	{
		get
		{
			if ( mConditionLabel == null )
			{
				mConditionLabel = this.transform.FindChild( "TransformObject/Lock/LabelCondition" ).GetComponent<UILabel>();
			}
			return mConditionLabel;
		}
	}
	
	UISprite itemIcon
	{
		get
		{
			if ( mItemIcon == null )
			{
				mItemIcon = this.transform.FindChild( "TransformObject/Item" ).GetComponent<UISprite>();
			}
			return mItemIcon;
		}
	}
}
