using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The news and presents popup. The news tab lists InformationServer's news (shown news count as
/// read); the presents tab lists PresentServer's unreceived presents as OptionPresent rows, each
/// received by a tap while this popup is IDLE.
/// </summary>
public class PopupOptionInformation : PopupOption
{
	public enum eState
	{
		IDLE = 0,		// 待機状態.
		REQEST,			// プレゼント受け取り通信中.
	}

	eState mState;
	bool mIsHome;
	HomeInformation mHomeInformation;

	const string INFORMATION_ROW_PATH	= "Scenes/Option/InformationRow";
	const string PRESENT_ROW_PATH		= "Scenes/Option/PresentRow";

	GameObject mInformationPage;
	GameObject informationPage { get { if( mInformationPage == null ) { mInformationPage = transform.FindChild( "TransformObject/Information" ).gameObject; } return mInformationPage; } }

	GameObject mPresentPage;
	GameObject presentPage { get { if( mPresentPage == null ) { mPresentPage = transform.FindChild( "TransformObject/Present" ).gameObject; } return mPresentPage; } }

	GameObject mPresentNewIcon;
	GameObject presentNewIcon { get { if( mPresentNewIcon == null ) { mPresentNewIcon = transform.FindChild( "TransformObject/TabPresent/IconNew" ).gameObject; } return mPresentNewIcon; } }

	public eState GetState()
	{
		return mState;
	}

	public void SetNewState( eState newState )
	{
		mState = newState;
	}

	/// <summary>
	/// _isTop opens the news tab first (else the presents tab). _isHome: the caller goes on with the
	/// home's announcements itself; otherwise they are checked when this popup closes.
	/// _homeInformation, when given, refreshes its "new" icon on close.
	/// </summary>
	public void Init( bool _isTop, bool _isHome, HomeInformation _homeInformation )
	{
		mIsHome				= _isHome;
		mHomeInformation	= _homeInformation;
		mState				= eState.IDLE;

		BuildInformation();
		BuildPresents();

		if( _isTop ) { OnClickTabInformation(); } else { OnClickTabPresent(); }

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	void BuildInformation()
	{
		UIGrid grid = informationPage.transform.FindChild( "ScrollView/Grid" ).GetComponent<UIGrid>();
		InformationServer.Data[] informations = InformationServer.GetInformationData() ?? new InformationServer.Data[0];
		foreach( InformationServer.Data info in informations )
		{
			Transform row = AddRow( INFORMATION_ROW_PATH, grid );
			row.FindChild( "Title" ).GetComponent<UILabel>().text	= info.mTitle.Replace( "\\n", "\n" );
			row.FindChild( "Text" ).GetComponent<UILabel>().text	= info.mText.Replace( "\\n", "\n" );
			row.FindChild( "IconNew" ).gameObject.SetActive( !globalObject.user.checkInfoList.Contains( info.mId ) );
			// 表示したお知らせは既読.
			globalObject.user.AddInformationId( info.mId );
		}
		grid.Reposition();
		globalObject.user.Save( false, false );
	}

	void BuildPresents()
	{
		UIGrid grid = presentPage.transform.FindChild( "ScrollView/Grid" ).GetComponent<UIGrid>();
		List<PresentServer.Data> presents = PresentServer.GetPresentList() ?? new List<PresentServer.Data>();
		foreach( PresentServer.Data present in presents )
		{
			AddRow( PRESENT_ROW_PATH, grid ).GetComponent<OptionPresent>().Init( present, this );
		}
		grid.Reposition();
		presentNewIcon.SetActive( presents.Count > 0 );
	}

	Transform AddRow( string path, UIGrid grid )
	{
		GameObject row				= (GameObject)Instantiate( Resources.Load( path ) );
		row.transform.parent		= grid.transform;
		row.transform.localPosition	= Vector3.zero;
		row.transform.localScale	= Vector3.one;
		return row.transform;
	}

	public void OnClickTabInformation()
	{
		if( mState != eState.IDLE ) { return; }
		informationPage.SetActive( true );
		presentPage.SetActive( false );
	}

	public void OnClickTabPresent()
	{
		if( mState != eState.IDLE ) { return; }
		informationPage.SetActive( false );
		presentPage.SetActive( true );
	}

	/// <summary>
	/// A row's present was received: the tab's "new" icon stays only while unreceived ones remain.
	/// </summary>
	public void ReceivedPresent()
	{
		List<PresentServer.Data> presents = PresentServer.GetPresentList();
		presentNewIcon.SetActive( presents != null && presents.Count > 0 );
	}

	public void OnClickClose()
	{
		// 受け取り通信中は閉じない.
		if( mState != eState.IDLE ) { return; }
		BackButtonDispatcher.PopAndExecute();
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		if( mHomeInformation != null )
		{
			mHomeInformation.ReturnFromInformation();
		}
		if( !mIsHome )
		{
			globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.HOME );
		}
	}
}
