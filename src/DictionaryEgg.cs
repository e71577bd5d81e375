/*
 * Holds a dictionary egg's serif flag and can spawn a serif effect. CreateSerifEffect instantiates
 * the prefab under the parent's SerifSpawn child, resets its scale and passes the serif name to
 * its EggSerif. Init clears IsDisplaySerif.
 */
using UnityEngine;

public class DictionaryEgg : MonoBehaviour {
	// Serif Effectプレファブへの参照
	[SerializeField] private GameObject serifEffectPrefab;
	public bool IsDisplaySerif = false;
	private Animator mAnimator;
	
	public void Init( string _serifName )
	{
		IsDisplaySerif = false;
	}
	
	private Animator animator {
		get {
			if( mAnimator == null ) {
				mAnimator = this.GetComponent<Animator>();
			}
			return mAnimator;
		}
	}
	
	public void PlayTapSE()
	{
	}
	
	private void CreateSerifEffect( string serifName )
	{
		GameObject serifEffect = (GameObject)Object.Instantiate( serifEffectPrefab );
		serifEffect.transform.parent = transform.parent.FindChild( "SerifSpawn" );
		serifEffect.transform.localScale = Vector3.one;
		serifEffect.GetComponent<EggSerif>().InitDictionary( serifName );
	}
}
