/*
 * Shows a frame rate on a debug label, refreshed about once a second.
 */
using UnityEngine;

public class DebugFPS : MonoBehaviour
{
	UILabel mLabel;
	UILabel label {
		get {
			if( mLabel == null ) {
				mLabel = GetComponent<UILabel>();
			}
			return mLabel;
		}
	}

	const float kMaxDeltaTime = 1.0f;
	int numFrame;

	float updateInterval;
	float timeCounter;
	float timer;
	float frameRate;

	void Awake () {
		updateInterval = kMaxDeltaTime;
		numFrame = 0;
		timeCounter = updateInterval;
		timer = 0.0f;
		frameRate = 0.0f;
	}
	
	void Update () {
		timeCounter -= Time.deltaTime;
		
		// Sums per-frame rates scaled by timeScale. For example, 60 frames of 1/60 s add up to
		// 3600, which averages to 60.
		timer += Time.timeScale / Time.deltaTime;
		numFrame++;
		
		if( timeCounter < 0.0f ) {
			frameRate = timer / numFrame;
			
			label.text = "FPS:" + frameRate;
			numFrame = 0;
			timer = 0.0f;
			timeCounter = updateInterval;
		}
	}	
}
