/*
 * Shows the "CompleteImage" child only when every egg in the recipe's gudetama list has an entry
 * in the user's adult dictionary.
 */
using UnityEngine;

public class DisplayCompleteImage : GMonoBehaviour
{

	public void Init(Recipe recipe){
		bool isAllDiscovered = true;
		// An empty gudetama list leaves the flag true, so the image is shown.
		for (int i = 0; i < recipe.gudetama.Length; i++) {
			//コンプリートチェック
			if(!globalObject.userDictionary.dicAdults.ContainsKey(recipe.gudetama[i].eggId)){
				isAllDiscovered = false;
				break;
			}
		}
		//ぐでたま埋まってたらコンプリート表示

		UISprite icon = transform.FindChild("CompleteImage").GetComponent<UISprite>();
		icon.gameObject.SetActive(isAllDiscovered);

	}
	
}
