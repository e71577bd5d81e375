using UnityEngine;

/// <summary>
/// The fever scene ("Ferver"): the table egg in fever mode, with the fever's tap and voice rates, for
/// FEVER_SECOND seconds from the fever's start (kept in the profile, so a fever resumed after a restart
/// keeps its time); then the fever ends and the home comes back.
/// </summary>
public class SceneFerver : GMonoBehaviour
{
	enum eState {
		LOAD,
		FINISHED_LOAD,
		STANDBY,
		FINISHED,
	}

	private eState state;

	private bool isLoaded;

	public bool IsLoaded {
		set {
			if (value) {
				SendMessage("AnnounceLoaded");
				SendMessage("OnSceneLoaded");
			}
			isLoaded = value;
		}
		get { return isLoaded; }
	}

	private void Start()
	{
		BackButtonDispatcher.Clear();

		HeaderAccessor.headerObject.SetActive(true);
		HeaderAccessor.footerObject.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);
		HeaderAccessor.panelObject.GetComponent<Header>().Init();
	}

	private void Update()
	{
		switch (state) {
		case eState.LOAD:
			if (globalObject.IsStandby()) {
				globalObject.atlases.Init();
				SceneInit();
				state = eState.FINISHED_LOAD;
			}
			break;

		case eState.FINISHED_LOAD:
			state = eState.STANDBY;
			IsLoaded = true;
			break;

		case eState.STANDBY:
			int fever_second = StaticDataLoader.GetConstantById((int)Constants.eConstants.FEVER_SECOND);
			if (UserServer.GetNowDataTime() >= globalObject.user.FeverTime.AddSeconds(fever_second)) {
				FinishFever();
			}
			break;
		}
	}

	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive(false);
	}

	private void SceneInit()
	{
		User user = globalObject.user;
		if (user.FeverTime == System.DateTime.MinValue) {
			user.FeverTime = UserServer.GetNowDataTime();
			user.Save();
		}
		GetComponentInChildren<GameEggTable>().Init(user.tableEgg, false, true);
	}

	private void FinishFever()
	{
		state = eState.FINISHED;
		globalObject.user.isFeverFlag = false;
		globalObject.user.FeverTime = System.DateTime.MinValue;
		globalObject.user.Save();
		SceneHome.Boot();
	}
}
