/*
 * Holds a bundle name string and a loadType kept as a plain integer, not an enum.
 */
using UnityEngine;

namespace LANVAREX
{
public struct AssetBundleFromSceneInfo {
	public string bundleName;
	public int loadType;
}
}
