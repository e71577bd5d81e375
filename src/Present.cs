/*
 * A present record plus a static handler that applies a server present to the local user.
 * GiveOutPresent uses the data passed in, or else the pending present from PresentServer, and
 * switches on its content type. GP is added locally with a drum roll. GOLD_GP and SILVER_EGG
 * trigger a fetch of user data from the server. USEFUL_ITEM is routed by item category. GUDETAMA
 * adds its id to cookItemIds. The user is saved after any non-null present.
 */
using System;
using UnityEngine;

public class Present{

	public enum eType{
		NONE,
		GP,
		GOLD_GP,
		SILVER_EGG,
		USEFUL_ITEM,	// 汎用性の高いアイテム
		GUDETAMA,
	};
	public eType	type;
	public int		itemId;
	public int		count;


	/// <summary>
	/// globalObjectのインスタンス
	/// </summary>
	private static GlobalObject mGlobalObject;
	protected static GlobalObject globalObject {
		get {
			// globalObjectが取得していなければ取得する
			if( null == mGlobalObject ) {
				// Found by the object name "Global" once, then cached in a static field.
				mGlobalObject = GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}

	public static void GiveOutPresent( PresentServer.Data present = null){
		if (present == null) {
			present = PresentServer.GetPresentData ();
		}

		if (present == null) {
			return;
		}

		switch( (Present.eType)present.mContent_type ){
		case Present.eType.GP:	// ゆめGPの配布(サーバへ接続しないまま処理を行う)
            TapJoyHelper.TrackEvent("GP", "Add", "Present", present.mPresent_id.ToString(), "GP_VALUE", present.mContent_num);
			globalObject.user.AddGP(present.mContent_num , isDrumroll:true , emitTime:0.3F );
			break;
		case Present.eType.GOLD_GP:
		case Present.eType.SILVER_EGG: // ゆめGP,たまこパスの配布(サーバへ接続しに行く)
			globalObject.user.SetServerUserData();
			break;
		case Present.eType.USEFUL_ITEM:// 他プレゼント配布(サーバへ接続しに行く)
			s_item_lists.Record recordData = StaticDataLoader.GetItemDataByItemId (present.mContent_id);
			// Categories 1, 3, 4, 6 and 7 add the item, and 12 sets a boost time. Category 2 and
			// any other value are ignored.
			switch(recordData.category)
			{
			case 2: // 特殊能力は現状こない（今後くる可能性あり）
				break;
            case 1:
			case 3: // 家具
			case 4: // 食器
			case 6: // 飾り
			case 7: // その他
				globalObject.user.AddItem( present.mContent_id , present.mContent_num , true );
				break;
			case 12:// 特殊能力BOX
				globalObject.user.SetReraSerifBoostTime (present.mContent_id);
				break;
			}
			break;
		case Present.eType.GUDETAMA:
			// This check keeps cookItemIds free of duplicates.
			if( !globalObject.user.cookItemIds.Contains(present.mContent_id))
			{
				globalObject.user.cookItemIds.Add(present.mContent_id);
			}
			break;
		default:
			break;
		}
		globalObject.user.Save(true);
	}

}
