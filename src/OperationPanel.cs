using UnityEngine;

/// <summary>
/// 操作パネル: the frame drawn around the selected piece, with the button at its top-right corner
/// that scales and rotates the piece while it is dragged.
/// </summary>
public class OperationPanel : MonoBehaviour
{
	private const string BUTTON = "Button";

	private UISprite mFrameSprite;
	private Transform mButton;

	private UISprite frameSprite
	{
		get {
			if( mFrameSprite == null ) {
				mFrameSprite = GetComponent<UISprite>();
			}
			return mFrameSprite;
		}
	}

	private Transform button
	{
		get {
			if( mButton == null ) {
				mButton = transform.FindChild( BUTTON );
			}
			return mButton;
		}
	}

	/// <summary>
	/// Forwards the button's press and release to the manager and hides the panel until a piece
	/// is selected.
	/// </summary>
	public void Init()
	{
		UIEventListener.Get( button.gameObject ).onPress = OnPressButton;
		gameObject.SetActive( false );
	}

	private void OnPressButton( GameObject go, bool isPress )
	{
		LunchBoxManager.GetInstance().OnPressOperationButton( isPress );
	}

	/// <summary>
	/// Sizes the frame to the piece and puts the button on its corner.
	/// </summary>
	public void SetOperationPanelSize( int width, int height )
	{
		frameSprite.width = width;
		frameSprite.height = height;
		button.localPosition = new Vector3( width * 0.5f, height * 0.5f, 0f );
	}

	/// <summary>
	/// The button's place in the panel: the direction of 0° and of scale 1 for the operation.
	/// </summary>
	public Vector3 GetOperationButtonPosition()
	{
		return button.localPosition;
	}
}
