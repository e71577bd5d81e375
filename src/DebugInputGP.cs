/*
 * Sets GP to the typed value by adding the difference: typing 50 while holding 120 adds -70. Empty
 * input changes nothing.
 */
using UnityEngine;

public class DebugInputGP : GMonoBehaviour {
	
	public void Submit()
	{
		string val = transform.FindChild("InputGp/LabelInput").GetComponent<UILabel>().text;
		int input = globalObject.user.gp;
		if(!string.IsNullOrEmpty(val))
		{
			input = int.Parse (val);
		}
		
		globalObject.user.AddGP( input - globalObject.user.gp );
		globalObject.user.Save(false);
		Destroy(gameObject);
	}
}
