/*
 * Finds a Behaviour of type T for the CacheBase cache. It either reads T from a base transform, or
 * finds an object by name, by child name or by tag and then takes its component. Any miss yields
 * null, which the cache retries on the next access.
 */
using UnityEngine;

public class CacheComponent<T> : CacheBase<T> where T : Behaviour {
	private FindType findType;
	private Transform baseTransform;
	
	public CacheComponent( string tagName, FindType findType, Transform baseTransform = null ) : base( tagName ) {
		this.findType = findType;
		this.baseTransform = baseTransform;
	}

	/// <summary>
	/// Self mode reads T from baseTransform itself; the name is empty and unused.
	/// </summary>
	public CacheComponent( Transform baseTransform ) : base( string.Empty ) {
		findType = FindType.Self;
		this.baseTransform = baseTransform;
	}

	public override T finder() {
		T target = null;
		switch( findType ) {
		case FindType.Self:
			if( baseTransform != null ) {
				target = baseTransform.GetComponent<T>();
			}
			break;
		case FindType.Find:
			// Without a base, this searches the whole scene by name; with one, Transform.Find
			// resolves the name as a path under that base.
			if( baseTransform == null ) {
				GameObject obj = GameObject.Find( targetName );
				if( obj ) {
					target = obj.GetComponent<T>();
				}
			} else {
				Transform findObj = baseTransform.Find( targetName );
				if( findObj ) {
					target = findObj.GetComponent<T>();
				}
			}
			break;
		case FindType.FindChild:
			if( baseTransform == null ) {
				Debug.LogError( "Error: FindChild needs baseTransform." );
			} else {
				Transform findObj = baseTransform.FindChild( targetName );
				if( findObj ) {
					target = findObj.GetComponent<T>();
				}
			}
			break;
		// The tag lookup ignores baseTransform.
		case FindType.FindGameOBjectWithTag:
			GameObject taggedObject = GameObject.FindGameObjectWithTag( targetName );
			if( taggedObject ) {
				target = taggedObject.GetComponent<T>();
			}
			break;
		default:
			Debug.LogError( string.Format( "CacheGameObject::finder() : Invalid findType({0})", findType ) );
			break;
		}
		return target;
	}
}
