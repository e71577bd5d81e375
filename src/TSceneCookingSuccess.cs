/*
 * A cooking tutorial step that starts at COOKING_SUCCESS1 and moves on from it once the cooking
 * state reaches POPUP_DICSCOVER. Later steps pass EndText on to TSceneBase, and closing opens no
 * further scene here.
 */
using UnityEngine;

public class TSceneCookingSuccess : TSceneBase {

	HomeStateCooking homeStateCooking;
		
	public override void Start () {
		base.Start ();
		
		nextScene = Constants.eTutorialScene.COOKING_SUCCESS1;
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
	}
	
	public override void Update() {
		base.Update();
		switch(currScene)
		{
		case Constants.eTutorialScene.COOKING_SUCCESS1:
			// This is polled every frame, but only during step 1.
			if(homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER)
			{
				nextScene = (Constants.eTutorialScene)GetNextScene();
			}
			break;
		}
	}
	
	public override void EndText()
	{
		// Step 1 moves on when the discovery popup appears (Update), not at the end of its text.
		if(currScene != Constants.eTutorialScene.COOKING_SUCCESS1)
		{
			base.EndText();
		}
	}
	
	protected override void InitScene()
	{
		base.InitScene();
	}
	
	protected override void CloseScene()
	{
		base.CloseScene();
	}
}
