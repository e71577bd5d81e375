/*
 * A debug panel for the lunch box screen. It prints calorie, salt and depth figures, toggles its
 * panel and fills the box with random stamp pieces through LunchBoxManager.
 */
using UnityEngine;

public class DebugLunchBoxManager : MonoBehaviour
{
	void Start () {
		foreach( s_lunchbox_objects.Record data in StaticDataLoader.s_LunchBoxObjects.records ) {
			if( data.category == 1 ) {
				break;
			}
		}
	}

	public void SetLunchBoxInfo( int calory, int salt, int depth ) {
		UILabel label = transform.FindChild( "Panel/DepthMax" ).GetComponent<UILabel>();

		label.text = "Calory:" + calory.ToString() + "\n";
		label.text += "Salt  :" + salt.ToString() + "\n";
		label.text += "DepthMax:" + depth.ToString();
	}

	public void SetFoodList( System.Collections.Generic.List<FoodObject> foodObjects ) {
	}

	public void ClickButtonViewDebug () {
		GameObject panel = transform.FindChild( "Panel" ).gameObject;
		panel.SetActive( !panel.activeSelf );
	}

	/// <summary>
	/// Each of the num pieces is a random stamp record, placed at a random x and y in -0.8 to 0.8
	/// and turned by a random angle from GetRand( 0, 360 ). A num of zero or less adds nothing.
	/// </summary>
	public void AddRandomFoodObject( int num ) {
		LunchBoxManager manager = LunchBoxManager.GetInstance();

		s_lunchbox_objects.Record[] datas = StaticDataLoader.GetExistLunchBoxDatasByCategory( eFOOD_CATEGORY.STAMP );
		for( int i = 0; i < num; ++i ) {
			int rand = GDUtillity.GetRand( 0, datas.Length );
			float xPosRand = Random.Range( -0.8f, 0.8f );
			float yPosRand = Random.Range( -0.8f, 0.8f );
			int rotRand = GDUtillity.GetRand( 0, 360 );

			FoodObject foodObject = manager.AddFoodObject( datas[ rand ].id, new Vector2( xPosRand, yPosRand ) );
			foodObject.SetRotation( rotRand );
		}
	}
}
