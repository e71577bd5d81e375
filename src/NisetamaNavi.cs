/*
 * Shows a text sequence through the first GameText found among this object's children, inactive
 * ones included, and passes the end-of-text callback on to the tutorial scene given to Init.
 */
using UnityEngine;

public class NisetamaNavi : TextEventReceiver
{
	TSceneBase tSceneBase;
	protected GameText mGameText = null;
	protected GameText gameText
	{
		get
		{
			if( mGameText == null )
			{
				GameText[] gameTexts =  gameObject.transform.GetComponentsInChildren<GameText>(true);
				if ( gameTexts == null ) UnityEngine.Debug.LogError( "GameTextないよ" );
				if ( gameTexts.Length <= 0 ) UnityEngine.Debug.LogError( "GameTextないよ" );
				mGameText = gameTexts[0];
			}
			return mGameText; 
		}
	}
	
	public void Init( string[] text, TSceneBase tScene )
	{		
		if (text == null) UnityEngine.Debug.LogError ("そんなテキストないよ");
		gameText.Init(this, text);
		gameText.Open(0);
		tSceneBase = tScene;
	}
	
	/// <summary>
	/// tSceneBase is only set by Init, so Init must run first.
	/// </summary>
	public override void EndText()
	{
		tSceneBase.EndText();
	}
	
	public void Close()
	{
		gameText.Close();
	}
}
