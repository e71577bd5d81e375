/*
 * Drives the lunchbox tutorial scene on top of TSceneBase. Start finds the HomeMoveController
 * under the scene root and sets nextScene to LUNCHBOX_1. InitScene zooms that controller to a
 * building view for steps 2 to 4, and CloseScene reboots the scene root.
 */
using UnityEngine;

public class TSceneLunchbox : TSceneBase
{

	HomeMoveController moveController;

	public TSceneLunchbox()
	{
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		moveController = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeMoveController>();
		nextScene = Constants.eTutorialScene.LUNCHBOX_1;
	}
	// Update is called once per frame
	public override void Update ()
	{
		
		base.Update ();
	}
	
	
	public override void EndText ()
	{
		base.EndText ();
	}
	
	
	
	protected override void InitScene ()
	{
		
		base.InitScene ();
		
		
		// Any other step, including LUNCHBOX_1, gets no zoom.
		switch (currScene){
		case Constants.eTutorialScene.LUNCHBOX_2:
			moveController.TutorialLunchBoxZoom(Constants.eBuildingClickScene.ROOM);
			break;
		case Constants.eTutorialScene.LUNCHBOX_3:
			moveController.TutorialLunchBoxZoom(Constants.eBuildingClickScene.WIDGET_SELL);
			break;
		case Constants.eTutorialScene.LUNCHBOX_4:
			moveController.TutorialLunchBoxZoom(Constants.eBuildingClickScene.WIDGET);
			break;
		}
		
	}
	
	
	protected override void CloseScene ()
	{
		
		base.CloseScene ();
		
		
		SceneManager.Search().sceneRoot.ReBoot();
		
	}
	
	
	
	
}
