/// <summary>
/// How CacheComponent and CacheGameObject find their target: on the base itself, by GameObject.Find or a path
/// under the base, as a child of the base, or by tag.
/// </summary>
public enum FindType
{
	Self,
	Find,
	FindChild,
	FindGameOBjectWithTag,
}
