/*
 * Fills an egg card for sharing. Child widgets are found once by fixed paths under this transform
 * and cached. Init then sets the sprite, its atlas, the name and the explanation from one egg
 * record.
 */
using UnityEngine;



public class DiscoverEggShare : GMonoBehaviour
{
	UISprite mEggSprite;
	UILabel mEggName;
	UILabel mEggExplain;
	
	UISprite eggSprite{
		get
		{
			if(mEggSprite == null)
			{
				mEggSprite = transform.FindChild("Gudetama/Chara_1").GetComponent<UISprite>();
			}
			return mEggSprite;
		}
	}
	
	UILabel eggName{
		get
		{
			if(mEggName == null)
			{
				mEggName = transform.FindChild("Name/LabelName").GetComponent<UILabel>();
			}
			return mEggName;
		}
	}
	
	UILabel eggExplain{
		get
		{
			if(mEggExplain == null)
			{
				mEggExplain = transform.FindChild("Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mEggExplain;
		}
	}
	
	public void Init(s_egg.Record egg){
		// image_id is zero-padded to three digits, so 7 gives "Chara_007"; the same name selects
		// both the atlas and the sprite.
		string eggSpriteName = "Chara_"+egg.image_id.ToString("D3");
		eggSprite.atlas = globalObject.atlases.GetContainAtlas(eggSpriteName);
		eggSprite.spriteName = eggSpriteName;
		eggName.text = StaticDataLoader.GetEggNameById(egg.egg_id);
		eggExplain.text = StaticDataLoader.GetEggExplainById(egg.egg_id);
	}
	
}
