using UnityEngine;

/// <summary>
/// Cooking-wait step: its texts run while the egg cooks, and it hands off to the roulette step once
/// the cooked egg's roulette is being set up, whichever wait text is showing.
/// </summary>
public class TSceneCookingWait : TSceneBase {
	HomeStateCooking homeStateCooking;

	public override void Start () {
		base.Start ();

		nextScene = Constants.eTutorialScene.COOKING_WAIT1;

		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();

		GuideArrow.SetActive(false);
	}

	public override void Update() {
		base.Update();
		if(currScene >= Constants.eTutorialScene.COOKING_WAIT1 && currScene <= Constants.eTutorialScene.COOKING_WAIT4 &&
		   homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT)
		{
			CloseScene();
		}
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		//現在のチュートリアルシーンを閉じて次の名前のチュートリアルを表示
		SceneManager.Search().OpenTScene("TSceneCookingRoulette");
	}
}
