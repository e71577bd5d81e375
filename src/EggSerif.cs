/*
 * Shows a speech-bubble sprite and plays the voice clip with the same serif id. Each frame, Update
 * requests the out animation once that voice is no longer playing. Delete stops the voice and
 * clears IsDisplaySerif on whichever egg table or dictionary egg is found by object name. It then
 * destroys the bubble.
 */
using UnityEngine;

public class EggSerif : GMonoBehaviour
{
	const string NAME_WARNING_SERIF_SPRITE1 = "Warning1";
	const string NAME_WARNING_SERIF_SPRITE2 = "Warning2";
	GameEggTable mGameEggAdult;
	DictionaryEgg mDictionaryEggAdult;
	UISprite mSerifSprite;
	int mSerifId;
	
	/// <summary>
	/// The "Gudetama" object is looked up on first use and its GameEggTable cached; if the object
	/// is absent this returns null and the lookup is retried on the next access.
	/// </summary>
	GameEggTable gameEggAdult{
		get{
			if(mGameEggAdult == null)
			{
				GameObject obj = GameObject.Find("Gudetama");
				if(obj != null)
				{
					mGameEggAdult = obj.GetComponent<GameEggTable>();
				}
			}
			return mGameEggAdult;
		}
	}
	
	DictionaryEgg dictionaryEggAdult{
		get{
			if(mDictionaryEggAdult == null)
			{
				GameObject obj = GameObject.Find("DictionaryImage");
				if(obj != null)
				{
					mDictionaryEggAdult = obj.GetComponent<DictionaryEgg>();
				}
			}
			return mDictionaryEggAdult;
		}
	}
	
	
	UISprite serifSprite{
		get
		{
			if(mSerifSprite == null)
			{
				mSerifSprite = GetComponent<UISprite>();
			}
			return mSerifSprite;
		}
	}

	public void Init(int serif_id)
	{
		// The id string names both the atlas lookup and the sprite, so id 12 uses "12" for each.
		var atlas = globalObject.atlases.GetSerifAtlas(serif_id.ToString());
		serifSprite.atlas = atlas;
		serifSprite.spriteName = serif_id.ToString();
		mSerifId = serif_id;

		bool playResult = globalObject.soundManager.PlayVoice(serif_id.ToString(), false);

		// If the voice cannot start, the bubble is removed at once instead of being shown
		// silently.
		if(playResult == false){
			Delete();
		}
		
	}
	
	void Update(){
		if(!globalObject.soundManager.isNowPlayingVoices(mSerifId.ToString())){
			GetComponent<Animator>().Play("RightWordOut");
		}
	}
	
	//アニメーションから呼ばれる
	public void Delete(){
		globalObject.soundManager.StopVoice(serifSprite.spriteName);
		if(gameEggAdult != null){
			gameEggAdult.IsDisplaySerif = false;
		}
		
		if(dictionaryEggAdult != null){
			dictionaryEggAdult.IsDisplaySerif = false;
		}
		
		GameObject.Destroy(gameObject);
	}

	public void InitDictionary(string serif_id)
	{
		serifSprite.spriteName = serif_id;
		// A non-numeric id leaves mSerifId at 0, and Update then checks the voice named "0".
		int.TryParse(serif_id, out mSerifId);
		globalObject.soundManager.PlayVoice(serif_id, false);
	}
}
