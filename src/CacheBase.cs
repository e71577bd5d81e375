/*
 * Lazily fetches and holds a Unity object through an overridable finder, calling it again whenever
 * the cached object is missing or destroyed.
 */
using UnityEngine;

public class CacheBase<T> where T : Object {
	protected string targetName;
	private T targetCache;

	public CacheBase( string targetName ) {
		this.targetName = targetName;
	}

	public T Cache {
		get {
			if( !targetCache ) {
				targetCache = finder();
			}
			return targetCache;
		}
	}
	
	public virtual T finder() {
		Debug.LogError( "Cache<T>::finder() not implement." );
		return null;
	}
}
