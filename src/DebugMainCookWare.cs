/*
 * A debug list of grades for one main cook ware. Awake maps the inspector type to a resource name
 * and loads numbered item assets for the current language until one is missing. It then creates
 * one button per asset in the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMainCookWare : MonoBehaviour
{
	enum eCookWareType
	{
		CHOP_BOARD,
		FRYPAN,
		POT,
		Microwave,
	}

	[SerializeField] eCookWareType	type;
	
	private const string	NAME_CHOP_BOARD			= "ChopBoard";
	private const string	NAME_FRYPAN				= "Frypan";
	private const string	NAME_POT				= "Pot";
	private const string	NAME_MICROWAVE			= "Microwave";
	
	private const string	NAME_COOK_WARE_BUTTON	= "DebugButtonGetMainCookWare";
	
	//===================================================================================
	//UI
	//===================================================================================
	private UIGrid			mGrid;

	private UIGrid	grid
	{
		get
		{
			if ( mGrid == null )
			{
				mGrid = transform.FindChild( "DragPanel/Grid" ).GetComponent<UIGrid>();
			}
			return mGrid;
		}
	}	
	
	void Awake()
	{
		// A type with no mapping logs an error and leaves the name empty.
		string name = string.Empty;
		switch( type )
		{
		case eCookWareType.CHOP_BOARD:
			name = NAME_CHOP_BOARD;
			break;
			
		case eCookWareType.FRYPAN:
			name = NAME_FRYPAN;
			break;
			
		case eCookWareType.POT:
			name = NAME_POT;
			break;
			
		case eCookWareType.Microwave:
			name = NAME_MICROWAVE;
			break;
			
		default:
			Debug.LogError( "指定間違っているYO もぐもぐ" );
			break;
		}
		
		List<ShopItemBase> objList = new List<ShopItemBase>();
		
		// Loads name0, name1 and so on, and stops at the first missing index, so the numbering
		// must have no gaps. Example: Pot0 to Pot2 present and Pot3 absent gives three items.
		for( int i=0; true; ++i )
		{
			ShopItemBase obj 
				= (ShopItemBase)Resources.Load( I2.Loc.LocalizationManager.CurrentLanguageCode + "/CookWareGrades/" + name + i );
			if( obj == null ){ break; }
			// Overwrites each loaded asset's id with the enum position, from 0 to 3.
			obj.id = (int)type;
			objList.Add( obj );
		}
		
		
		int idCount = 0;
		Object prefab = Resources.Load( NAME_COOK_WARE_BUTTON );
		foreach( ShopItemBase obj in objList )
		{
			GameObject prefObj = ((GameObject)Instantiate( prefab ));
			prefObj.transform.parent = grid.transform;
			prefObj.transform.localScale = Vector3.one;
			// idCount passes each button its position in the list.
			prefObj.GetComponent<DebugButtonGetMainCookWare>().Init( obj, idCount );
			
			idCount++;
		}
		
		grid.Reposition();
		
	}
	
	public void Close()
	{
		Destroy( gameObject );
	}
}
