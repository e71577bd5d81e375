/*
 * A cooking tutorial step that starts at COOKING_SELECT_RECIPE1 with the guide arrow shown. It
 * moves on from step 2 once the cooking state reaches SELECT_GUDETAMA, and when it closes it opens
 * TSceneCookingSelectGudetama.
 */
using UnityEngine;

public class TSceneCookingSelectRecipe : TSceneBase {

	HomeStateCooking homeStateCooking;
	
	public override void Start () {
		base.Start ();
		
		nextScene = Constants.eTutorialScene.COOKING_SELECT_RECIPE1;
		
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
		
		GuideArrow.SetActive(true);
	}
	
	public override void Update() {
		base.Update();
		
		switch(currScene)
		{	
		case Constants.eTutorialScene.COOKING_SELECT_RECIPE2:
			// This is checked every frame, but only during step 2.
			if(homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA)
			{
				nextScene = (Constants.eTutorialScene)GetNextScene();				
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
	protected override void CloseScene()
	{
		base.CloseScene();
		//現在のチュートリアルシーンを閉じて次の名前のチュートリアルを表示
		SceneManager.Search().OpenTScene("TSceneCookingSelectGudetama");
	}
}
