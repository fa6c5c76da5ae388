/*
 * Two value types that pair an asset bundle name with an integer, a version in one and a size in
 * the other; each constructor simply sets both fields.
 */
using UnityEngine;

public struct AssetBundleInfo
{
    public string assetBundleName;
    public int assetBundleVersion;

    public AssetBundleInfo(string assetName, int assetVersion)
    {
        assetBundleName = assetName;
        assetBundleVersion = assetVersion;
    }
}


public struct AssetBundleSizeInfo
{
    public string assetBundleName;
    public int assetBundleSize;

    public AssetBundleSizeInfo(string assetName, int assetSize)
    {
        assetBundleName = assetName;
        assetBundleSize = assetSize;
    }
}
