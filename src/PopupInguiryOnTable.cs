/*
 * Asks where a newly made egg should go. Putting it on the table stores it as the user's table
 * egg; taking the table egg off leads to the fever scene or back to recipe selection, closing this
 * popup and the discover popup. Both paths first reset the cook ware to SELECT_RECIPE, and
 * isSelected lets only the first tap act.
 */
using UnityEngine;

public class PopupInguiryOnTable : PopupController {

	private bool isSelected;
	private s_egg.Record egg;
	private HomeStateCooking home;
	private PopupDiscover dicover;

	public void Init(s_egg.Record _egg , HomeStateCooking _home , PopupDiscover _dicover )
	{
		// With no egg only an error is logged and no field is set.
		if (_egg == null) {
			Debug.LogError ("ぐでたまがセットされて無いよ.");
			return;
		}
		//文言をセット
		UILabel inguiryMessage = transform.FindChild("TransformObject/Base/InguiryText").GetComponent<UILabel>();
		inguiryMessage.text = StaticDataLoader.GetCommonTextByKey("put_on_a_table");
		//初期化
		isSelected = false;
		egg = _egg;
		home = _home;
		dicover = _dicover;
		//乗せるぐでたまが無ければ、下すボタン非活性
		if (globalObject.user.gudetamaID < 0 || globalObject.user.tableEgg == null) {
			transform.FindChild("TransformObject/Base/ButtonOffTable").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 机に乗せるボタン押下
	/// </summary>
	public void OnClickButtonOnTable()
	{
		if (isSelected) {
			return;
		}
		isSelected = true;
		globalObject.user.gudetamaID = egg.egg_id;
		globalObject.user.tableEgg = egg;
		globalObject.user.LastEggTapTime = UserServer.GetNowDataTime ();
		globalObject.user.Save(true, false);

		InitActiveCookWare();
		//ぐでたま位置変更を伝える
		home.PushEventBackButton();
	}

	/// <summary>
	/// 机から下すボタン押下
	/// </summary>
	public void OnClickButtonOffTable()
	{
		if (isSelected) {
			return;
		}
		isSelected = true;

		InitActiveCookWare ();
		//フィーバー起動フラグが立っていたらフィーバー画面を起動
		if(globalObject.user.isFeverFlag)
		{
			SceneManager.Search().ChangeSceneWithAnimation("Ferver");
		}
		else
		{
			Close();
			dicover.Close();
			//前の画面に戻る
			home.BackToSelectRecipe();
		}
	}

	//製作コンテンツを表示
	private void InitActiveCookWare(){
		// 作成終わったらリセット
		globalObject.user.Save(true, false);
		// Clears the finished cook so the ware is ready for a new recipe: both egg ids go to -1,
		// the failure item to 0 and the result back to FAILURE.
		home.activeCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE;
		home.activeCookWare.cookingEggId = -1;
		home.activeCookWare.completeEggId = -1;
		home.activeCookWare.failure_item_id = 0;
		home.activeCookWare.cooking_result = eROULETTE_ATTRIBUTE.FAILURE;
		home.activeCookWare.is_ad_retry_flag = false;
		home.activeCookWare.Save (true);

	}
}
