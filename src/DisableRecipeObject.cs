/*
 * Handles taps on a recipe entry that cannot be selected: when no popup is open and the home
 * scene's movement controller is idle, it opens a lock popup naming the recipe id stored by Init.
 */
using UnityEngine;

/// <summary>
/// 選択できないレシピのオブジェクト.
/// </summary>
public class DisableRecipeObject : MonoBehaviour {
	int m_recipeId;

	#region Public.
	public void Init( int recipeId )
	{
		m_recipeId = recipeId;
	}
	#endregion

	#region Callback.
	/// <summary>
	/// クリックされた時の処理.
	/// </summary>
	public void OnClick()
	{
		SceneRoot scene = SceneManager.Search().sceneRoot;
		// Taps are dropped while another popup is open or while the home view is moving, so a lock
		// popup never opens on top of those.
		if( scene.IsOpenPopup() ) return;
		SceneHome sceneHome = scene.GetComponent<SceneHome>();
		if( sceneHome.moveController.state != HomeMoveController.eState.IDLE ) return;

		PopupSimpleLock popup = Resources.Load<PopupSimpleLock>( "Panels/PopupSimpleLock" );
		GameObject o = popup.OpenByChildAndGetInstance();
		PopupSimpleLock script = o.GetComponent<PopupSimpleLock>();
		script.Init( PopupSimpleLock.eLockObjectType.LOCK_RECIPE, m_recipeId );
	}
	#endregion
}
