/*
 * A cooking tutorial step that starts at COOKING_COOKSTART1, moves on from step 2 once the cooking
 * state is COOKING_GUDETAMA, and opens TSceneCookingWait when it closes. Start leaves the guide
 * arrow alone, and the arrow is switched on only when step 2 initializes.
 */
using UnityEngine;

public class TSceneCookingStart : TSceneBase {
	
	HomeStateCooking homeStateCooking;
	
	public override void Start () {
		base.Start ();
		
		nextScene = Constants.eTutorialScene.COOKING_COOKSTART1;
		
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
	}
	
	public override void Update() {
		base.Update();
		
		switch(currScene)
		{			
		case Constants.eTutorialScene.COOKING_COOKSTART2:
			if(homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA)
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
		
		switch(currScene)
		{
		case Constants.eTutorialScene.COOKING_COOKSTART2:
			// Only step 2 turns the arrow on. Other steps leave it as it was.
			GuideArrow.SetActive(true);
			break;
		}	
	}
	
	protected override void CloseScene()
	{
		base.CloseScene();
		//現在のチュートリアルシーンを閉じて次の名前のチュートリアルを表示
		SceneManager.Search().OpenTScene("TSceneCookingWait");
	}
}
