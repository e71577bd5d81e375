using UnityEngine;

public class DebugRecipe : GMonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Close()
	{
		Destroy(gameObject);
	}
	
	public void OllOpen()
	{
		DebugGDUtility.OllRecipeOpen();
	}
	
}
