using UnityEngine;

/// <summary>
/// Confirms the egg to cook (prefab Panels/CookingPopup): shows its name, GP cost and cooking time.
/// OK pays the GP, saves the cook on the cookware (egg, recipe, finish time, a fresh result) and
/// starts the cooking view; Cancel goes back to the egg list.
/// </summary>
public class PopupCookingStart : PopupController
{
	private HomeStateCooking mHomeStateCooking;

	private s_egg.Record mEgg;

	private s_cooking_recipes.Record mRecipe;

	private bool mIsDecided;

	public void Init(HomeStateCooking home, s_egg.Record egg, s_cooking_recipes.Record recipe)
	{
		mHomeStateCooking = home;
		mEgg = egg;
		mRecipe = recipe;
		mIsDecided = false;
		SetLabel("TransformObject/LabelName", StaticDataLoader.GetEggNameById(egg.egg_id));
		SetLabel("TransformObject/LabelGP", GDUtillity.IntToCommaString(egg.need_gp));
		SetLabel("TransformObject/LabelTime", GetTimeText(recipe.need_seconds));
		Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/ButtonOK"), CanPay());
		BackButtonDispatcher.Add(Cancel, false);
	}

	private void SetLabel(string path, string text)
	{
		Common.GoSetLabelText(Common.GoFindChild(gameObject, path), text);
	}

	/// <summary>
	/// "h:mm:ss" from hours on, else "m:ss".
	/// </summary>
	private static string GetTimeText(int seconds)
	{
		if (seconds >= 3600)
		{
			return string.Format("{0}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
		return string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
	}

	private bool CanPay()
	{
		return globalObject.user.gp >= mEgg.need_gp;
	}

	public void OnClickOK()
	{
		if (mIsDecided || !CanPay())
		{
			return;
		}
		mIsDecided = true;
		if (mEgg.need_gp > 0)
		{
			globalObject.user.AddGP(-mEgg.need_gp, true);
			TapJoyHelper.TrackEvent("GP", "Reduction", "CookingStart", mEgg.egg_id.ToString(), "GP_VALUE", (long)mEgg.need_gp);
		}
		globalObject.user.Save(false, false);
		CookWareKitchenData cookWare = mHomeStateCooking.activeCookWare;
		cookWare.cookingEggId = mEgg.egg_id;
		cookWare.cookingRecipeId = mRecipe.recipe_id;
		cookWare.SetFinishProcessingTime(mRecipe.need_seconds);
		cookWare.completeEggId = -1;
		cookWare.failure_item_id = 0;
		cookWare.cooking_result = eROULETTE_ATTRIBUTE.NORMAL;
		cookWare.is_new_get = false;
		cookWare.is_complete_flag = false;
		cookWare.is_ad_retry_flag = false;
		cookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA;
		cookWare.Save(true);
		mHomeStateCooking.PlayCookingAnimation(mEgg.egg_id, cookWare.cookWareId);
		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF);
		// The state START_GUDETAMA_EFF makes the back path open the cooking view.
		mHomeStateCooking.PushEventBackButton();
		BackButtonDispatcher.Pop();
		Close();
	}

	public void OnClickCancel()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Back button and Cancel: the home goes from GUDETAMA_CONFIRM back to the egg list.
	/// </summary>
	private void Cancel()
	{
		if (mIsDecided)
		{
			return;
		}
		mIsDecided = true;
		mHomeStateCooking.PushEventBackButton();
		Close();
	}
}
