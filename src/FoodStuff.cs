using UnityEngine;

/// <summary>
/// One ingredient dropped beside the cookware while cooking (prefab
/// Scenes/Home/CookingUI/FoodStuff). It shows the sprite "FoodStuff{id:D3}" and, after its delay,
/// plays the drop-in from the side it lies on, or stays idle when cooking was already under way.
/// </summary>
public class FoodStuff : GMonoBehaviour
{
	public enum AnimeType
	{
		SetRight,
		SetLeft,
		Idle,
	}

	private AnimeType mAnimeType;

	public void Init(int foodStuffId, AnimeType animeType, float delaySeconds)
	{
		mAnimeType = animeType;
		UISprite sprite = GetComponentInChildren<UISprite>();
		if (sprite != null)
		{
			sprite.spriteName = "FoodStuff" + foodStuffId.ToString("D3");
			sprite.atlas = globalObject.atlases.GetContainAtlas(sprite.spriteName);
		}
		if (animeType == AnimeType.Idle || delaySeconds <= 0f)
		{
			PlayAnime();
		}
		else
		{
			Invoke("PlayAnime", delaySeconds);
		}
	}

	private void PlayAnime()
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.Play(mAnimeType.ToString());
		}
	}
}
