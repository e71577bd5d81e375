/*
 * A cooking tutorial step driven by the cooking state. It leaves its first scene once the roulette
 * starts, then closes when the roulette stops and opens TSceneCookingSuccess. The guide arrow is
 * hidden on Start.
 */
using UnityEngine;

public class TSceneCookingRoulette : TSceneBase {
	HomeStateCooking homeStateCooking;
	
	public override void Start () {
		base.Start ();
		
		nextScene = Constants.eTutorialScene.COOKING_ROULETTE1;
		
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
		
		GuideArrow.SetActive(false);
	}
	
	public override void Update() {
		base.Update();
		switch(currScene)
		{
		case Constants.eTutorialScene.COOKING_ROULETTE1:
			if(homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_START)
			{
				// This is polled every frame, so nextScene is set again on each frame the state
				// stays ROULETTE_START.
				nextScene = (Constants.eTutorialScene)GetNextScene();				
			}
			break;
		case Constants.eTutorialScene.COOKING_ROULETTE2:
		case Constants.eTutorialScene.COOKING_ROULETTE3:
			if(homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP)
			{
				CloseScene();
			}
			break;
		}
	}
	
	public override void EndText()
	{
		base.EndText();
	}
	
	protected override void InitScene()
	{
		base.InitScene();		
	}
	/// <summary>
	/// This override is empty and has no base call, unlike the other overrides.
	/// </summary>
	protected override void EndScene()
	{
	}
	
	protected override void CloseScene()
	{
		base.CloseScene();
		//現在のチュートリアルシーンを閉じて次の名前のチュートリアルを表示
		SceneManager.Search().OpenTScene("TSceneCookingSuccess");
	}
}
