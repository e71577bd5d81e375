/*
 * Static debug helpers that work on the global game state. They can add every egg to the user
 * dictionary, or unlock every recipe of the four main cook wares and then save them.
 */
using UnityEngine;

public class DebugGDUtility : MonoBehaviour
{
	/// <summary>
	/// Found once, through the object named Global, and cached. Unity's == reports a destroyed
	/// object as null, so after a scene change the object is looked up again.
	/// </summary>
	protected static GlobalObject s_globalObject
	{
		get
		{
			if( m_s_globalObject == null )
			{
		    	m_s_globalObject = GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return m_s_globalObject;
		}
	}

	static GlobalObject m_s_globalObject;

	public static void OpenAllGudetama()
	{
		foreach( s_egg.Record egg in StaticDataLoader.GetEggDatas() )
		{
			s_globalObject.userDictionary.Add( egg.egg_id );
		}
	}
	
	public static void OllRecipeOpen()
	{
		// The helpers only change lists in memory; this loop then saves every cook ware.
		OpenAllChopBoard();
		OpenAllFrypan();
		OpenAllPot();
		OpenAllMicrowave();
		foreach( CookWareKitchenData cookWare in s_globalObject.userItems.cookWareDatas )
		{
			cookWare.Save();
		}
	}
	
	public static void OpenAllChopBoard()
	{
		// Cook-ware slots are reached by fixed index: 0 here, then 1, 2 and 3 for frypan, pot and
		// microwave, so cookWareDatas needs at least four entries in that order.
		s_cooking_recipes.Record[] l_obj = StaticDataLoader.GetReipeDatasByCookWareId( (int)Constants.CookWareType.ChopBoard, -1 );
		foreach( s_cooking_recipes.Record obj in l_obj )
		{
			// The Contains check keeps duplicates out, so running the helper twice adds nothing
			// new.
			if( !s_globalObject.userItems.cookWareDatas[0].unlock_recipe_ids.Contains( obj.recipe_id )  )
			{
				s_globalObject.userItems.cookWareDatas[0].unlock_recipe_ids.Add( obj.recipe_id );
			}
		}
	}

	public static void OpenAllFrypan()
	{
		s_cooking_recipes.Record[] l_obj = StaticDataLoader.GetReipeDatasByCookWareId( (int)Constants.CookWareType.Frypan, -1 );
		foreach( s_cooking_recipes.Record obj in l_obj )
		{
			if( !s_globalObject.userItems.cookWareDatas[1].unlock_recipe_ids.Contains( obj.recipe_id )  )
			{
				s_globalObject.userItems.cookWareDatas[1].unlock_recipe_ids.Add( obj.recipe_id );
			}
		}
	}
	
	public static void OpenAllPot()
	{
		s_cooking_recipes.Record[] l_obj = StaticDataLoader.GetReipeDatasByCookWareId( (int)Constants.CookWareType.Pot, -1 );
		foreach( s_cooking_recipes.Record obj in l_obj )
		{
			if( !s_globalObject.userItems.cookWareDatas[2].unlock_recipe_ids.Contains( obj.recipe_id )  )
			{
				s_globalObject.userItems.cookWareDatas[2].unlock_recipe_ids.Add( obj.recipe_id );
			}
		}
	}
	
	public static void OpenAllMicrowave()
	{
		s_cooking_recipes.Record[] l_obj = StaticDataLoader.GetReipeDatasByCookWareId( (int)Constants.CookWareType.Microwave, -1 );
		foreach( s_cooking_recipes.Record obj in l_obj )
		{
			if( !s_globalObject.userItems.cookWareDatas[3].unlock_recipe_ids.Contains( obj.recipe_id )  )
			{
				s_globalObject.userItems.cookWareDatas[3].unlock_recipe_ids.Add( obj.recipe_id );
			}
		}
	}

	public static void Log( object message )
	{
		Debug.Log( message );
	}
}
