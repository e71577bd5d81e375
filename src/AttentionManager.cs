/*
 * Runs the attention screen: it fades a full-screen sprite out, shows a notice for a few seconds,
 * fades the sprite back in and then boots the title scene. Start fills in the notice text and
 * marks the scene loaded. Update advances a four-step state machine, and a click skips or speeds
 * up the current step.
 */
using UnityEngine;

public class AttentionManager : GMonoBehaviour {
	enum eState_UpdateStep{
		FADE_IN,
		ATTENTION,
		FADE_OUT,
		SCENE_CHANGING
	}
	private const float FULL_SPEED= 4.0f;
    private bool isLoaded = false;
    public bool IsLoaded
    {
        get { return this.isLoaded; }

        set
        {
            // Setting true sends AnnounceLoaded and OnSceneLoaded to this object's components
            // before the flag is stored.
            if( value == true ){
                SendMessage( "AnnounceLoaded" );
                SendMessage( "OnSceneLoaded" );
            }
            this.isLoaded = value;
        }
    }

	[SerializeField]
	eState_UpdateStep state = eState_UpdateStep.FADE_IN;

	[SerializeField]
	SceneRoot SceneTitle;

	private UISprite _fadeSprite;
	private UISprite fadeSprite{
		get{
			if(_fadeSprite == null){
				_fadeSprite = GameObject.Find ("FadeSprite").GetComponent<UISprite>();
			}
			return _fadeSprite;
		}
	}
	private float fadeInTime = 2.0f;
	private float fadeOutTime = 2.0f;
	private float viewTime = 3.0f;
	private float fadeOutSpeed = 1.0f;

	void Start()
	{
		HeaderAccessor.SetActiveAll (false);
		BackButtonDispatcher.Clear ();

		var label = transform.FindChild("Camera(00)Main/2DOpacity/Panel(00)back/Label").GetComponent<UILabel>();
		label.text = StaticDataLoader.GetSystemTextByKey("attention_android_googole_play");
		IsLoaded = true;
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0)){
			switch(state){
				case eState_UpdateStep.FADE_IN:
					// Clearing the timer makes the switch below move straight to ATTENTION in this
					// same frame and force the sprite fully transparent.
					fadeInTime = 0.0f;
					break;
				case eState_UpdateStep.ATTENTION:
					viewTime = 0.0f;
					fadeOutSpeed = FULL_SPEED;
					break;
				case eState_UpdateStep.FADE_OUT:
					fadeOutSpeed = FULL_SPEED;
					break;
				case eState_UpdateStep.SCENE_CHANGING:
					// not have time
					break;
			}

		}
		switch(state){
			case eState_UpdateStep.FADE_IN:
				fadeInTime -= Time.deltaTime;
				// Alpha drops a fixed 0.02 per frame, whatever the frame time.
				fadeSprite.color = new Color(0,0,0,fadeSprite.color.a - 0.02f);
				if(fadeInTime <= 0.0f){
					state = eState_UpdateStep.ATTENTION;
					fadeSprite.color = new Color(0,0,0,0.0f);
				}
				break;
			case eState_UpdateStep.ATTENTION:
				viewTime -= Time.deltaTime;
				if(viewTime <= 0.0f){
					state = eState_UpdateStep.FADE_OUT;
				}
				break;
			case eState_UpdateStep.FADE_OUT:
				// At FULL_SPEED the 2-second fade ends after 0.5 seconds, and alpha climbs 0.08
				// per frame instead of 0.02.
				fadeOutTime -= Time.deltaTime * fadeOutSpeed;
				fadeSprite.color = new Color(0,0,0,fadeSprite.color.a + 0.02f * fadeOutSpeed);
				if(fadeOutTime <= 0.0f){
					state = eState_UpdateStep.SCENE_CHANGING;
					// SCENE_CHANGING does nothing, so Boot runs only once.
					SceneTitle.Boot();
				}
				break;
			case eState_UpdateStep.SCENE_CHANGING:
				// not have time
				break;
			default:
				break;
		}
	}

    private void OnSceneChanged()
    {
        globalObject.blinderPanel.inputStealer.SetActive( false );
    }

    private void OnSceneLoaded()
    {
    }
}
