/*
 * Same lookup as CacheComponent, but returns the GameObject itself. It has no Self case, so
 * FindType.Self falls to the default branch, which logs an error and returns null.
 */
using UnityEngine;

public class CacheGameObject : CacheBase<GameObject> {
	private FindType findType;
	private Transform baseTransform;

	public CacheGameObject( string tagName, FindType findType, Transform baseTransform = null ) : base( tagName ) {
		this.findType = findType;
		this.baseTransform = baseTransform;
	}

	public override GameObject finder() {
		GameObject obj = null;
		
		switch( findType ) {
		case FindType.Find:
			if( baseTransform == null ) {
				// GameObject.Find only returns active objects.
				obj = GameObject.Find( targetName );
			} else {
				Transform target = baseTransform.Find( targetName );
				if( target ) {
					obj = target.gameObject;
				}
			}
			break;
		case FindType.FindChild:
			// Logs and returns null when no base transform was given.
			if( baseTransform == null ) {
				Debug.LogError( "Error: FindChild needs baseTransform." );
			} else {
				Transform target = baseTransform.FindChild( targetName );
				if( target ) {
					obj = target.gameObject;
				}
			}
			break;
		case FindType.FindGameOBjectWithTag:
			// Returns null if no active object carries the tag.
			obj = GameObject.FindGameObjectWithTag( targetName );
			break;
		default:
			Debug.LogError( string.Format( "CacheGameObject::finder() : Invalid findType({0})", findType ) );
			break;
		}

		return obj;
	}
}
