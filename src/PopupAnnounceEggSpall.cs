/*
 * Builds an egg spall info popup whose three labels get text from static data, filled with counts
 * from CookingServer and the global user. Init must run before Close, since Close calls back into
 * the stored PopupDiscover. The close button and the back key both go through the back-button
 * dispatcher to Close.
 */
using UnityEngine;

public class PopupAnnounceEggSpall : PopupController
{
	private PopupDiscover mPopupDiscover;

	private UILabel mTitle;

	private UILabel mSubTitle;

	private UILabel mExplain;

	/// <summary>
	/// Each label is found by its child path on first access, then cached.
	/// </summary>
	private UILabel title
	{
		get
		{
			if (this.mTitle == null)
			{
				this.mTitle = base.transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
			}
			return this.mTitle;
		}
	}
	private UILabel subTitle
	{
		get
		{
			if (this.mSubTitle == null)
			{
				this.mSubTitle = base.transform.FindChild("TransformObject/LabelSubTitle").GetComponent<UILabel>();
			}
			return this.mSubTitle;
		}
	}
	private UILabel explain
	{
		get
		{
			if (this.mExplain == null)
			{
				this.mExplain = base.transform.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return this.mExplain;
		}
	}

	public void Init(PopupDiscover _popupDiscover)
	{
		this.mPopupDiscover = _popupDiscover;
		title.text = StaticDataLoader.GetEggSpallText("title_text");
		subTitle.text = string.Format(StaticDataLoader.GetEggSpallText("sub_title_text"), CookingServer.GetEggSpallCount());
		// With gold eggs, the totals count them at full capacity: 2 gold eggs, EggSpallMax 10 and
		// eggSpall 3 give 23, 20 and 2.
		if (CookingServer.GetGoldEggCount() > 0)
		{
			explain.text = string.Format(StaticDataLoader.GetEggSpallText("explain_text_2")
										, CookingServer.GetEggSpallCount()
										, CookingServer.GetGoldEggCount()*globalObject.user.EggSpallMax + globalObject.user.eggSpall
										, CookingServer.GetGoldEggCount()*globalObject.user.EggSpallMax
										, CookingServer.GetGoldEggCount());
		}
		else
		{
			// The last argument is the space left: max 10 and spall 3 give 7.
			explain.text = string.Format(StaticDataLoader.GetEggSpallText("explain_text")
										, CookingServer.GetEggSpallCount()
										, globalObject.user.eggSpall
										, globalObject.user.EggSpallMax - globalObject.user.eggSpall);
		}
		BackButtonDispatcher.Add(new BackButtonDispatcher.BackDelegate(Close), false);
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}

	public void OnClickClose()
	{
		// Pops the Close handler registered in Init, so the button matches the back key.
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		// Clears the flag set in Init.
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		mPopupDiscover.SetOpenRecipState();
		base.Close();
	}
}
