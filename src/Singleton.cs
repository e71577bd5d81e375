using UnityEngine;

/// <summary>
/// A component that exists once: Instance finds it in the scene or makes it on its own object kept across
/// scenes, and runs Init on it. OnApplicationQuit raises shuttingDown for the instance's own work to stop.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	static T mInstance;

	protected volatile bool shuttingDown;

	public static T Instance
	{
		get
		{
			if (mInstance == null) {
				mInstance = FindObjectOfType<T>();
				if (mInstance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<T>();
				}
				mInstance.Init();
			}
			return mInstance;
		}
	}

	public virtual void Init() { }

	public virtual void OnApplicationQuit()
	{
		shuttingDown = true;
	}
}
