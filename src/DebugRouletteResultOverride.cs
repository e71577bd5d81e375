/*
 * Forwards a click to the roulette handler of the HomeStateCooking passed to Init; Init must run
 * before any click.
 */
using UnityEngine;

public class DebugRouletteResultOverride : MonoBehaviour
{
	[SerializeField] eROULETTE_ATTRIBUTE eAttribute;
	
	HomeStateCooking	mHomeStateCooking;
	
	void OnClick()
	{
		mHomeStateCooking.OnClickRoulette();
	}
	
	//=========================================================
	//外部関数
	//=========================================================
	public void Init( HomeStateCooking homeStateCooking )
	{
		mHomeStateCooking = homeStateCooking;
	}
}
