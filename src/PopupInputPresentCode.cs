/*
 * Handles the present-code entry popup with a three-step state kept across frames. OnSubmitInput
 * acts only when IDLE: it trims the input and moves to REQ. The next Run sends the code and moves
 * to REQ_WAIT. Later Runs poll until the server answers, then open a present, maintenance or
 * failure popup and return to IDLE. Init sets the labels and registers Close for the back button.
 */
using UnityEngine;

public class PopupInputPresentCode : PopupOption
{
	private enum eState
	{
		IDLE = 0,
		REQ,
		REQ_WAIT,
	}

	eState m_eState;

	UILabel mLabelInput;
	UILabel labelInput { get{ if( mLabelInput == null ) { mLabelInput = transform.FindChild( "TransformObject/Form/Label" ).GetComponent<UILabel>(); } return mLabelInput; } }

	UIInput mInput;
	UIInput input { get{ if( mInput == null ) { mInput = transform.FindChild( "TransformObject/Form/InputPanel" ).GetComponent<UIInput>(); } return mInput; } }

	UILabel mLabelTitle;
	UILabel labelTitle { get{ if( mLabelTitle == null ) { mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>(); } return mLabelTitle; } }

	UILabel mLabelText;
	UILabel labelText { get{ if( mLabelText == null ) { mLabelText = transform.FindChild( "TransformObject/Explain/LabelExplain" ).GetComponent<UILabel>(); } return mLabelText; } }

	public void OnSubmitInput()
	{
		// A submit is ignored while a request is queued or pending, so one code is sent per round.
		if( m_eState != eState.IDLE )
		{
			return;
		}

		// 入力が指定した文字数を超えていたときはカット.
		if( input.value.Length > input.characterLimit )
		{
			// The input's value is trimmed to its characterLimit before it is sent, so the
			// server never gets more than that many characters.
			input.value = input.value.Substring ( 0, input.characterLimit );
		}

		// リクエスト開始.
		ConnectionPanel.PlayRequest();
		// The request itself is sent from Run, not here; this only queues it.
		m_eState = eState.REQ;
	}
	
	// ======================================

	/**
	初期化.
	*/
	public void Init()
	{
		// ポップアップ内ラベル設定.
		labelTitle.text				= StaticDataLoader.GetCommonTextByKey( "serial_code_title" );
		labelText.text				= StaticDataLoader.GetCommonTextByKey( "serial_code_text" );

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	public void OnClickButtonClose()
	{
		// Runs the back handler on top of the dispatcher, which is this popup's Close when Init's
		// registration is the latest one.
		BackButtonDispatcher.PopAndExecute();
	}

	protected override void Run()
	{
		base.Run();

		switch( m_eState )
		{
		case eState.IDLE:
			break;

		case eState.REQ:
			// Sends the value input holds now, which is the trimmed value set at submit.
			SerialCodeServer.Request( globalObject.user.guid, input.value );
			m_eState = eState.REQ_WAIT;
			break;

		case eState.REQ_WAIT:
			// Until the server has answered, the state stays REQ_WAIT and this check repeats on
			// each Run.
			if( SerialCodeServer.IsFinishResServer() == true )
			{
				ConnectionPanel.PlayFinish();
				if( SerialCodeServer.IsSuccess() == true )
				{
					PresentServer.Data present	= SerialCodeServer.GetPresentData();
					GameObject popupPresent		= Resources.Load<PopupController>( "Panels/PopupPresent" ).OpenByChildAndGetInstance();
					popupPresent.GetComponent<PopupPresent>().Init( present.mContent_id,
																	present.mContent_type,
																	present.mDesc,
																	true );
				}
				else if( SerialCodeServer.IsMaintaince() == true )
				{
					GameObject popupMaintaince	= Resources.Load<PopupController>( "Panels/PopupGameNoticeMaintaince" ).OpenByChildAndGetInstance();
					popupMaintaince.GetComponent<PopupFailedConnectGameNotice>().InitMaintaince( SerialCodeServer.GetErrorMessage() );
				}
				else
				{
					GameObject popupFailed		= Resources.Load<PopupController>( "Panels/PopupFailedConnectGameNotice" ).OpenByChildAndGetInstance();
					popupFailed.GetComponent<PopupFailedConnectGameNotice>().Init( SerialCodeServer.GetErrorMessage(), true );
				}

				// The state returns to IDLE after all three outcomes, so another code can be
				// submitted.
				m_eState = eState.IDLE;
			}
			break;
		}
	}
}
