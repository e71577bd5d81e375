using UnityEngine;

/// <summary>
/// An egg button of the kitchen's egg list (prefab Scenes/Home/SelectRecipe/SelectGudetama). A
/// secret egg (attribute 3) whose condition is not met yet shows as a silhouette and its tap opens
/// the lock popup with the condition; any other egg goes on to the start-cooking popup.
/// </summary>
public class SelectGudetamaObject : SelectMenuObject
{
	private const int SECRET_ATTRIBUTE = 3;

	private HomeStateCooking mHomeStateCooking;

	private s_egg.Record mEgg;

	private bool mIsLocked;

	public void Init(HomeStateCooking homeStateCooking, int egg_id, bool is_secret)
	{
		mHomeStateCooking = homeStateCooking;
		mEgg = StaticDataLoader.GetEggDataById(egg_id);
		mIsLocked = mEgg.attribute == SECRET_ATTRIBUTE && !is_secret;
		UISprite sprite = Common.ComponentFindChild<UISprite>(gameObject, "Egg");
		if (sprite != null)
		{
			sprite.spriteName = "Chara_" + mEgg.image_id.ToString("D3");
			sprite.atlas = globalObject.atlases.GetGudetamaAtlasSmall(sprite.spriteName);
			sprite.color = mIsLocked ? Color.black : Color.white;
			sprite.MakePixelPerfect();
		}
		UILabel label = Common.ComponentFindChild<UILabel>(gameObject, "Label");
		if (label != null)
		{
			label.text = mIsLocked ? "?" : StaticDataLoader.GetEggNameById(egg_id);
		}
		UILabel gp = Common.ComponentFindChild<UILabel>(gameObject, "NeedGP");
		if (gp != null)
		{
			gp.text = GDUtillity.IntToCommaString(mEgg.need_gp);
		}
	}

	public void OnClick()
	{
		if (!IsPopAnimationFinish() || mHomeStateCooking.IsOpenPopup() || SceneManager.Search().sceneRoot.IsOpenPopup())
		{
			return;
		}
		if (mIsLocked)
		{
			PopupSimpleLock popup = Resources.Load<PopupSimpleLock>("Panels/PopupSimpleLock");
			GameObject o = popup.OpenByChildAndGetInstance();
			o.GetComponent<PopupSimpleLock>().Init(PopupSimpleLock.eLockObjectType.SECRET_EGG, mEgg.egg_id);
			return;
		}
		mHomeStateCooking.ClickEventGudetamaMenu(mEgg);
	}
}
