/*
 * A button that, unless input is blocked or a popup is already open, loads the data-delete
 * confirmation popup and calls its Init. The object hides itself on Start.
 */
using UnityEngine;

public class SaveDeleteButton : GMonoBehaviour
{
	
	void Start ()
	{
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Delete ()
	{
		// Returns early while the blinder's input stealer is active.
		if (globalObject.blinderPanel.inputStealer.activeSelf)
			return;
		
		//ポップアップが開いてたらダメ
		if (SceneManager.Search().sceneRoot.IsOpenPopup())
			return;
		
		GameObject obj = Resources.Load<PopupConfirmDataDelete>("Panels/PopupConfirmDataDelete").OpenAndGetInstance();	
	
		obj.GetComponent<PopupConfirmDataDelete>().Init();	
	}
}
