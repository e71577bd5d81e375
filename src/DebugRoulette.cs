using UnityEngine;

#pragma warning disable 219		// no used

public class DebugRoulette : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Success()
	{
	
	}
	
	public void Failed()
	{
		
	}
	
	public void Parupunte()
	{

	}
}
