/*
 * Button handlers that each boot one of six serialized scene roots, and do nothing while the
 * user's fever flag is set.
 */
using UnityEngine;

public class HomeSceneChanger : GMonoBehaviour {
	[SerializeField]
	SceneRoot ShopScene;
	[SerializeField]
	SceneRoot optionScene;
	[SerializeField]
	SceneRoot achievementScene;
	[SerializeField]
	SceneRoot lunchBoxScene;
	[SerializeField]
	SceneRoot dictionaryScene;
	[SerializeField]
	SceneRoot gachaScene;

	/// <summary>
	/// No message is shown for a blocked click; during fever the button simply has no effect.
	/// </summary>
	public void OnChangeShop(){
		if(globalObject.user.isFeverFlag)return;
		ShopScene.Boot();
	}

	public void OnChangeOption(){
		if(globalObject.user.isFeverFlag)return;
		optionScene.Boot();
	}

	public void OnChangeAchievement(){
		if(globalObject.user.isFeverFlag)return;
		achievementScene.Boot();
	}

	public void OnChangeLunchBox(){
		if(globalObject.user.isFeverFlag)return;
		lunchBoxScene.Boot();
	}

	public void OnChangeDictionary(){
		if(globalObject.user.isFeverFlag)return;
		dictionaryScene.Boot();
	}

	public void OnChangeGacha(){
		if(globalObject.user.isFeverFlag)return;
		gachaScene.Boot();
	}
}
