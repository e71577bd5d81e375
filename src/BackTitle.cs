/*
 * Hides its own GameObject on start; the other methods do nothing.
 */
using UnityEngine;

public class BackTitle : GMonoBehaviour
{
	HomeStateManagement mHomeStateManagement;

	private void Start()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
	}
	
	public void Excute()
	{
	}
}
