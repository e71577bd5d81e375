/*
 * A debug button that changes every cook ware that is currently cooking and saves each one.
 * COOK_FINISH calls SetFinishProcessingTime(1), and TIME_OVER sets the finish time to a fixed date
 * in the past.
 */
using UnityEngine;
using System;

public class DebugFinishCook : GMonoBehaviour 
{
	[SerializeField] TYPE type;

	private enum TYPE
	{
		COOK_FINISH,
		TIME_OVER,
	}

	void OnClick()
	{
		switch(type)
		{
		case TYPE.COOK_FINISH:
			foreach( var cookWare in globalObject.userItems.cookWareDatas ) 
			{
				// Cook wares that are not cooking are left untouched.
				if( cookWare.cooking_state == CookWareKitchenData.PROCESS_STATE.NOT_COOKING ){
					continue;
				}
				cookWare.SetFinishProcessingTime( 1 );
				cookWare.Save();
			}
			break;
		
		case TYPE.TIME_OVER:
			foreach( var cookWare in globalObject.userItems.cookWareDatas ) 
			{
				if( cookWare.cooking_state == CookWareKitchenData.PROCESS_STATE.NOT_COOKING ){
					continue;
				}
				cookWare.finishProcessingTime = new DateTime(2000, 8, 1);
				cookWare.Save();
			}
			break;
		}
	}
}
