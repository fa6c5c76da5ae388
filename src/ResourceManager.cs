/*
 * Loads prefabs and assets from Unity's Resources folder or from asset bundles resolved through
 * DataManager, and places them with an optional parent, position and scale. The instantiating
 * loaders end in the Object overload of LoadPrefap, which clones the asset and passes the clone to
 * BasicLoasProcess for placement; MultiLoadPrefab and LoadPrefabSpecial return loaded assets
 * without instantiating them. Failures are caught and returned as null, some with an error log.
 * HidePoolItem is a static helper for deactivating pooled objects.
 */
using System.Collections.Generic;
using LANVAREX;
using UnityEngine;

/// <summary>
/// 리소스 로드시에는 이 클래스가 Resource Load를 대체한다. 
/// 어셋번들 매니저를 이 클래스에 붙일서 나중에 어셋번들 매니저로 교체되면, 모든 리소스를 어셋번들에서 불러올수 있다.
/// 강점 : 전역변수나 담는 클래스(그릇 역활)는 프로텍션이 되야하나, 이 클래스는 상기의 필요성이 현재는 없어보인다.
/// 편리성을 위해 static 함수와 멤버변수를 동시에 지원하게 만들었다.
/// </summary>
public class ResourceManager : UnitySingleton<ResourceManager>
{
    protected override void AwakeInit()
    {
        // Set before base.AwakeInit runs so the base initialization sees the flag.
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }

    #region Load Function
    private GameObject BasicLoasProcess(GameObject go, GameObject Group, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        // Parenting needs both objects; with a null go and a non-zero pos, the lines below throw,
        // and the calling LoadPrefap turns that into null.
        if (Group != null && go != null)
            NGUITools.NotInstantiateAddChild(Group, go);

        // The zero vector means "not given", so position and scale cannot be set to exactly zero
        // here; a scale of (0,0,0) keeps the prefab's own scale.
        if (pos != default(Vector3))
            go.transform.position = pos;

        if (scale != default(Vector3))
            go.transform.localScale = scale;

        UtilManager.ObjectCloneDestroy(go);
        return go;
    }

    public GameObject LocalLoad(string path, GameObject group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            // Resources.Load returns an Object, so this calls the Object overload; any failure
            // gives null with no log.
            return LoadPrefap(Resources.Load(path), group, pos, scale);
        }
        catch
        {
            return null;
        }
    }

    public GameObject LoadPrefap(Object original, GameObject Group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            // scale is passed on here, so a non-zero scale applies to objects loaded this way.
            return BasicLoasProcess(Instantiate(original) as GameObject, Group, pos, scale);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    ///  resources 런타임 로드시 사용
    /// </summary>
    public GameObject LoadPrefap(string path, GameObject Group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            GameObject go = null;
            // The name is first resolved to a bundle ID; an empty ID logs and returns null before
            // any load.
            string bundle = UnitySingleton<DataManager>.instance.GetBundleIDFromResources(path);

            if (UtilManager.StringNullCheck(bundle))
            {
                Debug.LogError("Bundle ID is Null or Empty");
                return null;
            }

            string resourcesPath = UnitySingleton<DataManager>.instance.GetResourcePathFromName(path);
            // The Object overload catches its own errors and returns null, so the log below covers
            // failures in the lookups.
            go = LoadPrefap(UnitySingleton<AssetBundleController>.instance.AssetBundleResourceLoad(bundle, resourcesPath), Group, pos, scale);

            // Activated only when instantiation produced an object.
            if (go)
                go.SetActive(true);

            return go;
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }

    public GameObject LoadPrefabFromEditor(string path, GameObject Group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            // path is relative and has no extension, so "UI/Panel" becomes
            // Assets/ResourcesAssetBundle/UI/Panel.prefab.
            GameObject p = LoadPrefap(Resources.LoadAssetAtPath("Assets/ResourcesAssetBundle/" + path + ".prefab", typeof(Object)), Group, pos, scale);
            return p;
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }

    /// <summary>
    /// 특수 동적로드 based on generics
    /// </summary>
    public Object LoadPrefabSpecial<T>(string path, GameObject Group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            string bundle = UnitySingleton<DataManager>.instance.GetBundleIDFromResources(path);

            // Unlike LoadPrefap(string), an empty bundle ID is only logged and loading continues.
            if (UtilManager.StringNullCheck(bundle))
                Debug.LogError("Bundle ID is Null or Empty");

            string resourcesPath = UnitySingleton<DataManager>.instance.GetResourcePathFromName(path);
            return UnitySingleton<AssetBundleController>.instance.AssetBundleSpecialResourceLoad<T>(bundle, resourcesPath);
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }

    /// <summary>
    /// 여러 오브젝트가 한번에 들어있는 번들 로드시 사용 (이팩트)
    /// </summary>
    public Object[] MultiLoadPrefab(string path, GameObject group = null, Vector3 pos = default(Vector3), Vector3 scale = default(Vector3))
    {
        try
        {
            // One name maps to several resource paths, all read from the same bundle; empty paths
            // are skipped, so the result can be shorter than the path list.
            string[] ssDumiPath = UnitySingleton<DataManager>.instance.GetResourcePathFromNames(path);
            List<Object> objectList = new List<Object>();
            objectList.Clear();

            string bundle = UnitySingleton<DataManager>.instance.GetBundleIDFromResourcesPath(path);

            if (UtilManager.StringNullCheck(bundle))
                Debug.LogError("Bundle ID is Null or Empty");

            for (int i = 0; i < ssDumiPath.Length; i++)
            {
                if (!UtilManager.StringNullCheck(ssDumiPath[i]))
                {
                    objectList.Add(UnitySingleton<AssetBundleController>.instance.AssetBundleResourceLoad(bundle, ssDumiPath[i]));
                }
            }

            return objectList.ToArray();
        }
        catch
        {
            Debug.LogError("Prefab file not found :  " + path);
            return null;
        }
    }
    #endregion

    #region Global Static Function
    /// <summary>
    /// 사용할 수 없는 Pool item 감춤. pool 아이템은 동적 Destory 하지 못하도록 박아넣음.
    /// </summary>
    /// <param name="go"></param>
    public static void HidePoolItem(GameObject go)
    {
        if (go == null)
            return;

        // The PoolItem flag is cleared before the object is deactivated; objects without a
        // PoolItem are only deactivated.
        PoolItem tempPoolItem = go.GetComponent<PoolItem>();

        if (tempPoolItem)
            tempPoolItem.ActiveObject = false;

        go.SetActive(false);
    }
    #endregion
}
