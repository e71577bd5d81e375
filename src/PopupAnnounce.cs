using UnityEngine;

/// <summary>
/// An announcement popped from UserAnnounce's queues: title, subtitle and text of s_announce_text
/// (system opens by the item effect id, the other categories by category), the text filled with the
/// name the id stands for. When it closes, the next queued announcement of the same place is shown.
/// </summary>
public class PopupAnnounce : PopupController
{
	protected AnnounceData mInfo;
	protected UserAnnounce.eAnnouncePlace mPlace;

	UILabel mLabelTitle;
	protected UILabel labelTitle { get { if( mLabelTitle == null ) { mLabelTitle = transform.FindChild( "TransformObject/LabelTitle" ).GetComponent<UILabel>(); } return mLabelTitle; } }

	UILabel mLabelSubTitle;
	protected UILabel labelSubTitle { get { if( mLabelSubTitle == null ) { mLabelSubTitle = transform.FindChild( "TransformObject/LabelSubTitle" ).GetComponent<UILabel>(); } return mLabelSubTitle; } }

	UILabel mLabelExplain;
	protected UILabel labelExplain { get { if( mLabelExplain == null ) { mLabelExplain = transform.FindChild( "TransformObject/Explain/LabelExplain" ).GetComponent<UILabel>(); } return mLabelExplain; } }

	public virtual void Init( AnnounceData info, UserAnnounce.eAnnouncePlace place )
	{
		mInfo	= info;
		mPlace	= place;

		int textId = ( info.category == Constants.eAnnounceCategory.SYSTEM_OPEN )
			? StaticDataLoader.GetAnnounceTextIdByItemEffectId( info.id )
			: StaticDataLoader.GetAnnounceTextIdByCategoryId( (int)info.category );
		s_announce_text.Record text = StaticDataLoader.GetAnnounceText( textId );
		if( text != null )
		{
			labelTitle.text		= text.title;
			labelSubTitle.text	= text.sub_title;
			labelExplain.text	= string.Format( text.text, GetName( info ) ).Replace( "\\n", "\n" );
		}

		// ポップアップの戻るをハンドラに登録.
		BackButtonDispatcher.Add( Close );
	}

	/// <summary>
	/// The name the announced id stands for ({0} of the text); empty where the id is no name.
	/// </summary>
	static string GetName( AnnounceData info )
	{
		switch( info.category )
		{
		case Constants.eAnnounceCategory.LEVEL_UP:
			return info.id.ToString();
		case Constants.eAnnounceCategory.COOKWARE_OPEN:
			return StaticDataLoader.GetCookwareNameById( info.id );
		case Constants.eAnnounceCategory.RECIPE_OPEN:
		case Constants.eAnnounceCategory.RECIPE_COMPLETE_SILVER:
		case Constants.eAnnounceCategory.RECIPE_COMPLETE_GOLD:
			return StaticDataLoader.GetRecipeNameByRecipeId( info.id );
		case Constants.eAnnounceCategory.SECRET_EGG_OPEN:
			return StaticDataLoader.GetEggNameById( info.id );
		case Constants.eAnnounceCategory.GET_LUNCHBOX_OBJECT:
			return StaticDataLoader.GetLunchBoxObjectNameById( info.id );
		default:
			return string.Empty;
		}
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	public override void DestroySelf()
	{
		base.DestroySelf();

		// 次のお知らせを表示(無ければ表示中フラグが下りる).
		globalObject.userAnnounce.CheckPopupAnnounce( mPlace );
	}
}
