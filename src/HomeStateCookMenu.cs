/*
 * Adds no behavior; its empty Start and Update leave every HomeStateObjectBase default in place.
 */
using UnityEngine;

public class HomeStateCookMenu : HomeStateObjectBase {
	void Start () {
	}
	void Update () {
	}
}
