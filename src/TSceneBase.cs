using System;
using UnityEngine;

/// <summary>
/// Base of a tutorial scene (a TScene prefab opened by SceneManager.OpenTScene). A scene shows the
/// steps of one stem of Constants.eTutorialScene (COOKING_SELECT_RECIPE1, COOKING_SELECT_RECIPE2,
/// ...): each step's texts come from s_tutorial_text by the step value and are shown by the child
/// NisetamaNavi. Setting nextScene moves to that step on the next frame; a step of another stem
/// ends the scene. The end of a text moves on to the next step of the same stem; on the last step
/// of a stem it waits for the subclass to set nextScene, unless no step follows at all: then the
/// tutorial is over and its flag is set. A step with no text moves on at once.
/// </summary>
public class TSceneBase : TextEventReceiver
{
	protected Constants.eTutorialScene nextScene = Constants.eTutorialScene.INVALID;

	protected Constants.eTutorialScene currScene = Constants.eTutorialScene.INVALID;

	[SerializeField]
	protected GameObject GuideArrow;

	private NisetamaNavi mNisetamaNavi;

	protected NisetamaNavi nisetamaNavi
	{
		get
		{
			if (mNisetamaNavi == null)
			{
				mNisetamaNavi = GetComponentInChildren<NisetamaNavi>();
			}
			return mNisetamaNavi;
		}
	}

	public virtual void Start()
	{
		if (GuideArrow == null)
		{
			Transform arrow = transform.FindChild("GuideArrow");
			if (arrow != null)
			{
				GuideArrow = arrow.gameObject;
			}
		}
	}

	public virtual void Update()
	{
		if (nextScene == currScene || nextScene == Constants.eTutorialScene.INVALID)
		{
			return;
		}
		if (currScene != Constants.eTutorialScene.INVALID && !IsSameStem(currScene, (int)nextScene))
		{
			EndScene();
			return;
		}
		currScene = nextScene;
		InitScene();
	}

	/// <summary>
	/// The step after the current one (its value + 1), whether or not it belongs to this scene.
	/// </summary>
	public int GetNextScene()
	{
		return (int)currScene + 1;
	}

	public override void EndText()
	{
		int next = GetNextScene();
		if (IsSameStem(currScene, next))
		{
			nextScene = (Constants.eTutorialScene)next;
		}
		else if (!Enum.IsDefined(typeof(Constants.eTutorialScene), next))
		{
			EndScene();
		}
	}

	/// <summary>
	/// Shows the current step's texts and hides the guide arrow; a subclass shows it again where
	/// the step needs it.
	/// </summary>
	protected virtual void InitScene()
	{
		if (GuideArrow != null)
		{
			GuideArrow.SetActive(false);
		}
		string[] texts = StaticDataLoader.GetTutorialText((int)currScene);
		if (nisetamaNavi != null && texts.Length > 0)
		{
			nisetamaNavi.Init(texts, this);
		}
		else
		{
			// A step with no text counts as read at once.
			EndText();
		}
	}

	protected virtual void EndScene()
	{
		CloseScene();
	}

	/// <summary>
	/// Closes this scene. After the last step of a tutorial (no step follows) the tutorial's flag is
	/// set and saved; the home stays in tutorial mode until it is set up again (HomeStateManagement.Init).
	/// </summary>
	protected virtual void CloseScene()
	{
		if (currScene != Constants.eTutorialScene.INVALID && !Enum.IsDefined(typeof(Constants.eTutorialScene), GetNextScene()))
		{
			// Steps are numbered by hundreds from 100, in the order of eTutorialFlagID from 0.
			int flagId = (int)currScene / 100 - 1;
			globalObject.user.gameflags[StaticDataLoader.GetTutorialFlagNameById(flagId)] = 1;
			globalObject.user.Save(false, false);
		}
		SceneManager.Search().CloseTScene();
	}

	private static bool IsSameStem(Constants.eTutorialScene scene, int other)
	{
		if (!Enum.IsDefined(typeof(Constants.eTutorialScene), other))
		{
			return false;
		}
		return Stem(scene.ToString()) == Stem(((Constants.eTutorialScene)other).ToString());
	}

	private static string Stem(string name)
	{
		return name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
	}
}
