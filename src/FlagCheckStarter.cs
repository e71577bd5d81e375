/*
 * Runs the startObject delegate at the moment chosen by timing. It fires only when the prepared
 * flag is positive or no prepared flag is named, and the finished flag in
 * globalObject.user.gameflags is still zero. Each of the five handlers repeats this same test
 * behind its own timing check, so only the handler matching timing can act.
 */
using UnityEngine;

public class FlagCheckStarter : GMonoBehaviour
{
	public enum eTiming
	{
		OnStart,
		OnClick,
		OnSceneLoaded,
		OnSceneChanged,
		OnTSceneDestroy,
	}

	public eTiming timing;
	public EventDelegate startObject;
	public string isPreparedFlagName;
	public string isFinishedFlagName;

	// Use this for initialization
	private void Start ()
	{
		if (timing == eTiming.OnStart) {
			// An empty isPreparedFlagName skips the prerequisite. Otherwise its flag value must be
			// above zero: a value of 1 passes, 0 does not.
			if (string.IsNullOrEmpty (isPreparedFlagName) || globalObject.user.gameflags [isPreparedFlagName] > 0) {
				// Any nonzero value of the finished flag blocks the start.
				if (globalObject.user.gameflags [isFinishedFlagName] == 0) {
					startObject.Execute ();
				}
			}
		}
	}

	private void OnClick ()
	{
		if (timing == eTiming.OnClick) {
			if (string.IsNullOrEmpty (isPreparedFlagName) || globalObject.user.gameflags [isPreparedFlagName] > 0) {
				if (globalObject.user.gameflags [isFinishedFlagName] == 0) {
					startObject.Execute ();
				}
			}
		}
	}

	private void OnSceneLoaded ()
	{
		if (timing == eTiming.OnSceneLoaded) {
			if (string.IsNullOrEmpty (isPreparedFlagName) || globalObject.user.gameflags [isPreparedFlagName] > 0) {
				if (globalObject.user.gameflags [isFinishedFlagName] == 0) {
					startObject.Execute ();
				}
			}
		}
	}

	private void OnSceneChanged ()
	{
		if (timing == eTiming.OnSceneChanged) {
			if (string.IsNullOrEmpty (isPreparedFlagName) || globalObject.user.gameflags [isPreparedFlagName] > 0) {
				if (globalObject.user.gameflags [isFinishedFlagName] == 0) {
					startObject.Execute ();
				}
			}
		}
	}

	private void OnTSceneDestoroy ()
	{
		if (timing == eTiming.OnTSceneDestroy) {
			if (string.IsNullOrEmpty (isPreparedFlagName) || globalObject.user.gameflags [isPreparedFlagName] > 0) {
				if (globalObject.user.gameflags [isFinishedFlagName] == 0) {
					startObject.Execute ();
				}
			}
		}
	}
}
