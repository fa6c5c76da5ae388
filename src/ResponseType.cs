/// <summary>
/// The load types of AssetBundleFromSceneInfo.loadType as the lobby, map-name and stage-select
/// states name them: a bundle fetched as a plain reply (0), or as an asset bundle whose assets are
/// all loaded up front (1).
/// </summary>
public struct ResponseType
{
    public const int UNITY_WWWFORM = 0;
    public const int UNITY_WWW_ASSETBUNDLE = 1;
}
