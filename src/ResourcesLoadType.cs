/// <summary>
/// When a bundle of AssetBundleFromSceneInfo is kept. The value goes into loadType, and
/// AssetBundleController loads every asset of a loadType 1 bundle up front.
/// </summary>
public enum ResourcesLoadType
{
    AnyTime,
    DisableInGameSceneOnly,
    InGameSceneOnly,
}
