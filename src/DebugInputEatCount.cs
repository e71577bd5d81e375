/*
 * A popup that adds the typed number to the eat count of the egg with this id and saves the user;
 * the popup closes either way.
 */
using UnityEngine;

public class DebugInputEatCount : GMonoBehaviour {
	
	public int id;
	
	public void Submit()
	{
		try{
			string val = transform.FindChild("Input/LabelInput").GetComponent<UILabel>().text;
			if(!string.IsNullOrEmpty(val))
			{
				// Text that is not a number throws here; the exception is logged and the popup
				// still closes.
				int i = int.Parse(val);

				globalObject.userDictionary.AddEatCount(StaticDataLoader.GetEggDataById (id), i);
				globalObject.user.Save(false);
			}
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
		Destroy(gameObject);
	}
}
