/*
 * One debug dictionary row for a single egg. Init caches the child widgets and paints the row as
 * owned (yellow) or unowned (red, with a greyed and disabled eat-count button). Update checks the
 * user dictionary every frame and rewrites the label when the eat count changes, so edits made in
 * the popup appear.
 */
using UnityEngine;

public class DebugDictionaryContents : GMonoBehaviour {

	private s_egg.Record egg;
	
	UILabel label;
	GameObject eatCountButton;
	UISprite serifMark;
	
	private int eatCount;
	
	/// <summary>
	/// Yellow marks owned entries and red marks unowned ones.
	/// </summary>
	private readonly Color GETCOLOR = new Color(1.0f, 1.0f, 0.0f);
	private readonly Color NOT_GETCOLOR = new Color(1.0f, 0.0f, 0.0f);

	
	public void Init(s_egg.Record _egg)
	{
		egg = _egg;
		
		label = transform.FindChild("Name").GetComponent<UILabel>();
		eatCountButton = transform.FindChild ("DebugEatCount").gameObject;
		serifMark = transform.FindChild ("SerifMark").GetComponent<UISprite> ();
		
		// An egg counts as owned when its id is a key in the user's adult dictionary.
		if(globalObject.userDictionary.dicAdults.ContainsKey(egg.egg_id))
		{
			eatCount = globalObject.userDictionary.GetEatCount(egg.egg_id);
			SetEatCount(eatCount);
			label.color = GETCOLOR;
			if(globalObject.userDictionary.IsSayIdentitySerif(egg.egg_id, egg.unique_voice))
			{
				// A white mark means the egg's unique voice has already been recorded as heard.
				serifMark.color = Color.white;
			}
		}
		else
		{
			label.text = StaticDataLoader.GetEggNameById(egg.egg_id) + "(未)";
			eatCountButton.GetComponent<UISprite>().color = new Color(0.3f, 0.3f, 0.3f);
			eatCountButton.GetComponent<UIButton>().enabled = false;
			label.color = NOT_GETCOLOR;
		}
	}
	
	void Update()
	{
		if(egg == null)
		{
			return;
		}
		
		// Only owned eggs are polled; the second if is the body of the first.
		if(globalObject.userDictionary.dicAdults.ContainsKey(egg.egg_id))
		if(eatCount != globalObject.userDictionary.GetEatCount(egg.egg_id))
		{
			eatCount = globalObject.userDictionary.GetEatCount(egg.egg_id);
			SetEatCount(eatCount);
		}
	}
	
	void SetEatCount(int count)
	{
		label.text = StaticDataLoader.GetEggNameById(egg.egg_id) + "(" + count + ")"; 
	}

	public void AddDictionary()
	{
		if(!globalObject.userDictionary.dicAdults.ContainsKey(egg.egg_id))
		{
			// A newly added egg shows (0) at once, and Update then follows the real count.
			label.text = StaticDataLoader.GetEggNameById(egg.egg_id) + "(0)";
			label.color = GETCOLOR;
			eatCountButton.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
			eatCountButton.GetComponent<UIButton>().enabled = true;
		}
		
		globalObject.userDictionary.Add(egg.egg_id);
	}
	
	public void CompleteSerif()
	{
		if(globalObject.userDictionary.dicAdults.ContainsKey(egg.egg_id) && 
			!globalObject.userDictionary.IsSayIdentitySerif(egg.egg_id, egg.unique_voice))
		{
			// The guard skips eggs that are unowned or already marked, so from here the
			// achievement is added at most once per egg.
			globalObject.userDictionary.SetIsSayIdentitySerif(egg.egg_id, egg.unique_voice);
			// 実績
			globalObject.userAchievement.Add(Constants.eAchievementType.SERIF_COMP, egg.unique_voice, false);
			
			serifMark.color = Color.white;
		}
	}
	
	public void EatCountInput()
	{
		if(!globalObject.userDictionary.dicAdults.ContainsKey(egg.egg_id))
		{
			return;
		}

		GameObject obj = Resources.Load<GameObject> ("DebugInputEatCount");
		GameObject Popup = Instantiate(obj) as GameObject;
		// The popup is found by scene path, so a DebugDictionary object must sit under Contents;
		// DebugManager gives it exactly that name.
		Popup.transform.parent = GameObject.Find ("Contents/DebugDictionary").transform;
		Popup.transform.localScale = Vector3.one;
		Popup.transform.localPosition = Vector3.zero;
		Popup.GetComponent<DebugInputEatCount> ().id = egg.egg_id;
		Popup.transform.FindChild("LabelTitle").GetComponent<UILabel>().text = label.text + "の食事回数をいくつ増やす？";
	}
}
