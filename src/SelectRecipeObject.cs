using UnityEngine;

/// <summary>
/// A recipe button of the kitchen's recipe list (prefab Scenes/Home/SelectRecipe/SelectRecipe).
/// An owned recipe (HAVED) goes on to the egg list; a recipe the cookware's grade does not reach
/// yet (OPEN_LOCK) shows the lock popup; a recipe for sale (OPEN) is bought with GP and then listed
/// as owned.
/// </summary>
public class SelectRecipeObject : SelectMenuObject
{
	public enum eRecipeOpenState
	{
		LOCK,
		OPEN_LOCK,
		OPEN,
		HAVED,
	}

	private HomeStateCooking mHomeStateCooking;

	private s_cooking_recipes.Record mRecipe;

	private eRecipeOpenState mOpenState;

	public void Init(HomeStateCooking homeStateCooking, s_cooking_recipes.Record recipe, eRecipeOpenState openState)
	{
		mHomeStateCooking = homeStateCooking;
		mRecipe = recipe;
		mOpenState = openState;
		UILabel label = Common.ComponentFindChild<UILabel>(gameObject, "Label");
		if (label != null)
		{
			label.text = StaticDataLoader.GetRecipeNameByRecipeId(recipe.recipe_id);
		}
		GameObject lockIcon = Common.GoFindChild(gameObject, "Lock");
		if (lockIcon != null)
		{
			lockIcon.SetActive(openState == eRecipeOpenState.LOCK || openState == eRecipeOpenState.OPEN_LOCK);
		}
		UILabel price = Common.ComponentFindChild<UILabel>(gameObject, "Price");
		if (price != null)
		{
			price.gameObject.SetActive(openState == eRecipeOpenState.OPEN);
			price.text = GDUtillity.IntToCommaString(recipe.price);
		}
		if (openState == eRecipeOpenState.LOCK || openState == eRecipeOpenState.OPEN_LOCK)
		{
			DisableRecipeObject disable = GetComponent<DisableRecipeObject>();
			if (disable == null)
			{
				disable = gameObject.AddComponent<DisableRecipeObject>();
			}
			disable.Init(recipe.recipe_id);
		}
	}

	/// <summary>
	/// Taps count only once the button has popped in. A locked recipe's tap is handled by its
	/// DisableRecipeObject.
	/// </summary>
	public void OnClick()
	{
		if (!IsPopAnimationFinish() || mHomeStateCooking.IsOpenPopup())
		{
			return;
		}
		switch (mOpenState)
		{
		case eRecipeOpenState.HAVED:
			mHomeStateCooking.ClickEventRecipeMenu(mRecipe);
			break;
		case eRecipeOpenState.OPEN:
			BuyRecipe();
			break;
		}
	}

	private void BuyRecipe()
	{
		if (globalObject.user.gp < mRecipe.price)
		{
			return;
		}
		globalObject.user.AddGP(-mRecipe.price, true);
		CookWareKitchenData cookWare = globalObject.userItems.cookWareDatas[mRecipe.coock_ware - 1];
		cookWare.unlock_recipe_ids.Add(mRecipe.recipe_id);
		cookWare.Save(true);
		globalObject.user.Save(false, false);
		mOpenState = eRecipeOpenState.HAVED;
		mHomeStateCooking.IsReqKeepRecipePage = true;
		mHomeStateCooking.ReloadRecipeList();
	}
}
