using UnityEngine;

/// <summary>
/// Event scene root: once the global object is ready it starts the cooking event page
/// (EventCookingPartyManager on the same object) with the running cooking practice or party
/// event, the same choice as the home's event board, and reports itself loaded when the page is.
/// </summary>
public class SceneEvent : GMonoBehaviour
{
	private enum eState
	{
		LOAD,
		PAGE_WAIT,
		STANDBY,
	}
	private eState state = eState.LOAD;
	private EventServer.EventInfo mEventInfo;

	private bool isLoaded;
	public bool IsLoaded
	{
		get { return isLoaded; }
		set
		{
			if (value) {
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
	}

	void Start()
	{
		BackButtonDispatcher.Clear();
		BackButtonDispatcher.Add(SceneHome.Boot, false);
		HeaderAccessor.headerObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}

	void Update()
	{
		EventCookingPartyManager manager = GetComponent<EventCookingPartyManager>();
		switch (state) {
		case eState.LOAD:
			if (globalObject.IsStandby()) {
				mEventInfo = EventServer.GetEnableEventInfo(EventServer.eCategory.COOKING_PRACTICE);
				if (mEventInfo == null) {
					mEventInfo = EventServer.GetEnableEventInfo(EventServer.eCategory.COOKING_PARTY);
				}
				manager.Init(mEventInfo);
				state = eState.PAGE_WAIT;
			}
			break;
		case eState.PAGE_WAIT:
			// Without a running event the page never loads: the scene is reported loaded at once.
			if (mEventInfo == null || manager.IsStandby) {
				IsLoaded = true;
				state = eState.STANDBY;
			}
			break;
		case eState.STANDBY:
			break;
		}
	}

	void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	void OnSceneLoaded()
	{
	}
}
