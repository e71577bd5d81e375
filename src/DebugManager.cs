/*
 * The debug menu panel. Its buttons instantiate debug tool prefabs by resource name under the
 * Contents child, with at most one of each, and disabling the panel destroys them all. Update
 * shows the server clock and the client clock every frame. Some buttons act directly, for example
 * marking both voices of each owned egg as heard.
 */
using UnityEngine;

public class DebugManager : GMonoBehaviour 
{	
	void OnEnable()
	{
	
	}
	
	void OnDisable()
	{
		GameObject contents = transform.FindChild("Contents").gameObject;
		for(int i = 0; i < contents.transform.childCount; i++)
		{
			// Destroy takes effect at the end of the frame, so the child indexes stay stable
			// during this loop.
			Destroy(contents.transform.GetChild(i).gameObject);
		}
		
	}
	
	
	public void DebugRecipe()
	{
		CreateInstance("DebugRecipe");
	}
	
	public void DebugGP()
	{
		CreateInstance("DebugInputGP");
	}
	
	public void DebugInputEatCount()
	{
		GameObject obj = CreateInstance("DebugInputEatCount");
		// CreateInstance returns null when this tool is already open, so the id is set only on a
		// new popup.
		if(obj != null) obj.GetComponent<DebugInputEatCount>().id = globalObject.user.gudetamaID;
	}
	
	public void DebugDictionary()
	{
		CreateInstance("DebugDictionary");
	}

	public void DebuItemAllGet()
	{
	}
	
	public void DebugAchievementOpen()
	{
	}
	
	public void DebugAddGoldenEgg()
	{
	}
	
	public void DebugAddGoldenEgg2()
	{
		
	}
	
	public void DebugTutorialAllSkip()
	{

	}
	
	public void DebugTutorialAllInit()
	{

	}
	
	public void AdNisetamaEntry()
	{
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
	
	GameObject CreateInstance(string prefabName)
	{
		Transform contTrans = transform.FindChild("Contents");
		// The duplicate check goes by child name, which is why the new object is renamed to
		// prefabName instead of keeping the clone suffix.
		if(contTrans.FindChild(prefabName) != null)
		{
			return null;
		}
		
		GameObject debug = Instantiate(Resources.Load(prefabName)) as GameObject;
		debug.transform.parent = contTrans;
		debug.transform.localPosition = Vector3.zero;
		debug.transform.localScale = Vector3.one;
		debug.name = prefabName;
		return debug;
	}
	
	public void DebugFeverTime()
	{
	}
	
	private UILabel mServerTime;
	private UILabel mClientTime;
	
	private UILabel serverTime
	{
		get
		{
			if( mServerTime == null )
			{
				mServerTime = transform.FindChild("ServerTime").GetComponent<UILabel>();
			}
			return mServerTime;
		}
	}
	
	private UILabel clientTime
	{
		get
		{
			if( mClientTime == null )
			{
				mClientTime = transform.FindChild("ClientTime").GetComponent<UILabel>();
			}
			return mClientTime;
		}
	}
	
	
	public void DebugVoiceAllGet()
	{
		foreach (s_egg.Record r in StaticDataLoader.GetEggDatas())
		{
			// Unowned eggs are skipped; each owned egg gets both its unique and its rare voice
			// flag.
			if (globalObject.userDictionary.dicAdults.ContainsKey(r.egg_id))
			{
				globalObject.userDictionary.SetIsSayIdentitySerif(r.egg_id, r.unique_voice);
				globalObject.userDictionary.SetIsSayIdentitySerif(r.egg_id, r.unique_rare_voice);
			}
		}
	}

	public void DebugHomeReformTest()
	{
		CreateInstance("DebugHomeReformTest");
	}

	void Update()
	{
		serverTime.text = GDUtillity.ExchangeDateTime2Str( UserServer.GetNowDataTime() );
		clientTime.text = GDUtillity.ExchangeDateTime2Str( System.DateTime.Now );
	}
	
}
