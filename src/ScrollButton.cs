/*
 * Handles the home screen's scroll controls. OnClick reserves a switch between IDLE_LEFT and
 * IDLE_RIGHT, then disables buttonObject's collider and hides this object. Enable turns the
 * collider back on but does not reactivate this object. The arrow handlers move the view unless
 * stateIdle reports a scroll difference.
 */
using UnityEngine;


public class ScrollButton : MonoBehaviour
{
	[SerializeField]
	HomeStateManagement stateManagement;

	[SerializeField]
	HomeStateIdle stateIdle;


	[SerializeField]
	GameObject buttonObject;

	[SerializeField]
	HomeMoveController homeMoveController;


	bool isAvoid;


	Animator animator;


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if( isAvoid ) {
		}
	}
	
	public void Enable()
	{
		isAvoid = false;
		Collider col = buttonObject.GetComponent<Collider>();
		col.enabled = true;
	}
	
	public void OnClick()
	{
		eHOME_STATE currentState = stateManagement.GetCurrentState();
		
		if( currentState == eHOME_STATE.IDLE_LEFT ) {
			stateManagement.ReserveNextState(eHOME_STATE.IDLE_RIGHT);
		}
		else if( currentState == eHOME_STATE.IDLE_RIGHT ) {
			stateManagement.ReserveNextState(eHOME_STATE.IDLE_LEFT);
		}
			
		// Runs even when the state is neither idle state, so the button still hides without
		// reserving anything.
		Disable();
	}

	public void OnClickArrowLeft()
	{
		if( stateIdle.IsDiffScroll() ) {
			return;
		}
		homeMoveController.MoveLeft();
	}
	
	public void OnClickArrowRight()
	{
		if( stateIdle.IsDiffScroll() ) {
			return;
		}
		homeMoveController.MoveRight();
	}

	/// <summary>
	/// Sets isAvoid and disables the collider before deactivating, so Enable must run to accept
	/// clicks again.
	/// </summary>
	public void Disable()
	{
		isAvoid = true;
		Collider col = buttonObject.GetComponent<Collider>();
		col.enabled = false;
		gameObject.SetActive(false);
	}
}
