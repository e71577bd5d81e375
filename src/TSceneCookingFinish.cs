/*
 * A tutorial scene with no behaviour of its own: each override only calls the TSceneBase version.
 */
using UnityEngine;

public class TSceneCookingFinish : TSceneBase {
	
	public override void Start () {
		base.Start ();
	}
	
	public override void Update() {
		base.Update();
	}
	
	public override void EndText()
	{
		base.EndText();
	}
	
	protected override void InitScene()
	{
		base.InitScene();
	}
	protected override void EndScene()
	{
		base.EndScene();
	}
	
	protected override void CloseScene()
	{
		base.CloseScene();
	}
}
