/// <summary>
/// Holds path prefixes for templates, user prefabs, asset bundle resources, scenes, pop panels and
/// cameras. They are constants, so each use is fixed at compile time.
/// </summary>
public class GL3UIConfig
{
	public const string TemplatePath = "GL3UI/Prefabs/";
	public const string UserPrefabResourcePath = "ControllPrefabs/Resources/";
	public const string AssetbundleResourcePath = "AssetBundles/Resources/";
	public const string ScenePath = "Scenes/";
	public const string TScenePath = "TScenes/";
	public const string PopPanelPath = "Panels/";
	public const string ResourceCameraPath = "Camera/";
	public const string CameraPresetPath = "GL3UI/Prefabs/Resources/Camera/";
}
