/*
 * Scene-level manager that applies the inspector frame rate in Awake, is found by its SceneManager
 * tag, and loads the Battle scene on request.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    [SerializeField]
    private int frameRate;

	/// <summary>
	/// Fails if no object carries the SceneManager tag or that object lacks this component.
	/// </summary>
	public static GameManager Search() {
		return GameObject.FindGameObjectWithTag("SceneManager").GetComponent<GameManager>();
	}
	
	void Awake(){
        Application.targetFrameRate = frameRate;
	}

    // Use this for initialization
    public void Start() {
       
    }

    public void ChangeBattleScene() {
        Application.LoadLevel("Battle");
    }

    public void Prepare(string sceneName) {
        Debug.Log("Prepare Called by " + sceneName);
    }
}
