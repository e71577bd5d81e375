/*
 * Pushes one inspector-configured back entry onto the shared dispatcher stack at the moment that
 * timing selects: on Start, on each enable, or on each click.
 */
using UnityEngine;

public class BackButtonAutoDispatcher : MonoBehaviour
{
	public enum eTiming
	{
		OnStart,
		OnEnable,
		OnClick,
	}
	
	public eTiming timing;
	public BackButtonDispatcher.MessageInfo autoOn;

	void Start()
	{
		if ( timing == eTiming.OnStart ){ BackButtonDispatcher.Add( autoOn.target, autoOn.message, autoOn.stopperFlag ); }
	}
	
	/// <summary>
	/// Runs every time the object becomes active, so each enable pushes another entry.
	/// </summary>
	void OnEnable()
	{
		if ( timing == eTiming.OnEnable ){ BackButtonDispatcher.Add( autoOn.target, autoOn.message, autoOn.stopperFlag ); }
	}
	
	public void OnClick()
	{
		if ( timing == eTiming.OnClick ){ BackButtonDispatcher.Add( autoOn.target, autoOn.message, autoOn.stopperFlag ); }
	}
}
