/*
 * Turns a release of the Escape key into a back press that plays the cancel sound.
 */
using UnityEngine;

public class BackButtonEmulation : GMonoBehaviour
{
	void Update()
	{
		//戻るボタンを押せるのはターミナル待受が可能な場合か一時的にキー入力が有効な場合のみ
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Ignored while a blocking panel is up or the footer is hidden, unless the temporary
			// override flag is set.
			if(globalObject.blinderPanel.inputStealer.activeSelf 
				|| globalObject.connectionPanel.inputStealer.activeSelf 
				|| HeaderAccessor.footerObject.activeInHierarchy == false)
			{
				if(BackButtonDispatcher.bTempoTemporarilyEffective == false)
				{
					return;
				}
			}
			globalObject.soundManager.PlaySE("cancel");
			BackButtonDispatcher.PopAndExecute();
		}
	}
}
