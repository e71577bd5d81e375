/*
 * The debug dictionary screen. On each enable it instantiates one row per egg record under the
 * grid, lays the rows out and shows the user's total cooking count.
 */
using UnityEngine;

public class DebugDictionary : GMonoBehaviour {

    private Object prefab;
	private UIGrid grid;
	
	void OnEnable()
	{
        prefab = Resources.Load("DebugDictionaryContents");
		grid = transform.FindChild("DragPanel/Grid").GetComponent<UIGrid>();

		foreach (s_egg.Record r in StaticDataLoader.GetEggDatas())
		{
			CreateInstance(prefab, r);
		}
		
        grid.Reposition(); 
		
		SetEatCount(globalObject.user.useCookingCount);
	}

	public void AllOpen()
	{
		DebugGDUtility.OpenAllGudetama();
	}

	public void Submit()
	{
		// Closes the screen by destroying its whole object.
		Destroy(gameObject);
	}

	void CreateInstance(Object prefab, s_egg.Record egg)
	{
		GameObject obj = Instantiate(prefab) as GameObject;
        // The row must be parented under the grid before Reposition, or the grid will not lay it
        // out.
        obj.transform.parent = grid.transform;
		obj.GetComponent<DebugDictionaryContents>().Init(egg);
	}
	
	public void SetEatCount(int num)
	{
		transform.FindChild("TotalEatCount").GetComponent<UILabel>().text = "総食事数 :" + num;
	}
}
