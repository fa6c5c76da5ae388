/*
 * Builds a stage's obstacles on top of ObjectPoolBase pooling. Init runs its setup once per
 * instance: it sets the pool's x range and parent-move mode, chooses the pool prefab set from the
 * game mode and chapter, and for Normal, Experience, Guerrilla and Boss modes loads two layout
 * prefabs: the "…2" one is registered as spawn positions through GetCreatePosition, and the "…1"
 * one is instantiated and its BarricadeBaseInfo children are added as active pool items. While
 * positions are registered, SetSpecialInfo saves each box's speed, drop, horse and sort settings
 * under its Vector3 position, and ActiveObject copies them back onto the pooled object shown at
 * that key. SummonBarricade clears that table and registers positions from Transforms it is given,
 * optionally attaching a fixed layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarricadeManager : ObjectPoolBase<BarricadeManager>
{
    /// <summary>
    /// Copy of one box's BarricadeBoxBehaviorInfo settings plus its sprite sort order, saved at
    /// registration time.
    /// </summary>
    class BarricadeKeyInfo
    {
        public float MoveSpeed;
        public bool ItemDrop;
        public bool isHorse;
        public int sortOrder;

        public BarricadeKeyInfo(float speed, bool drop, bool _horse, int _sortOrder)
        {
            MoveSpeed = speed;
            ItemDrop = drop;
            isHorse = _horse;
            sortOrder = _sortOrder;
        }
    }

    /// <summary>
    /// Keyed by exact position, so two boxes registered at an identical Vector3 make Dictionary.Add
    /// in SetSpecialInfo throw.
    /// </summary>
    Dictionary<Vector3, BarricadeKeyInfo> mBarricadeKeyInfoList;
    Dictionary<Vector3, BarricadeKeyInfo> BarricadeKeyInfoList
    {
        get 
        {
            if (mBarricadeKeyInfoList == null)
            {
                mBarricadeKeyInfoList = new Dictionary<Vector3, BarricadeKeyInfo>();
            }
            return mBarricadeKeyInfoList;
        }
    }

    /// <summary>
    /// Guards Init so a second call runs only base.Init and skips all the setup below.
    /// </summary>
    bool isBarricadeManager;

    protected override void Init() 
    {
        base.Init();
        
        if (isBarricadeManager)
        {
            return;
        }

        isBarricadeManager = true;
        
        // Settings handed to the pool base: x from 12.7 to -3.5, parent-move mode on, forward
        // removal off.
        StartPosX = 12.7f;
        EndPosX = -3.5f;
        isParentMove = true;
        m_isForwardRemove = false;

        switch (UnitySingleton<DataManager>.instance.GETGameMode) 
        {
            // Infinity mode only builds the pool here; no layout is loaded.
            case LANVAREX.GameMode.Infinity:
                   CreatePool(LANVAREX.TK2DResourcesPath.Stage123BarricadePath);
                break;
            case LANVAREX.GameMode.Normal:
            case LANVAREX.GameMode.Experience:
                int nomalChapter = UnitySingleton<DataManager>.instance.Chapter;
                int nomalStage = UnitySingleton<DataManager>.instance.Stage;

                CreatePoolItem(nomalChapter);
                Placementinfo(nomalChapter, nomalStage);
                break;
            case LANVAREX.GameMode.Guerrilla:
                int chapter = 0;
                int stage = UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage;
                // Guerrilla dungeon chapters 1000 and 1002 use chapter 1 layout file names and
                // 1001 uses chapter 4, while the pool choice uses the raw dungeon chapter; for
                // 1001 the files are "Stage4_{stage}_BarricadeInfo…" and the pool is the Stage45
                // set. Unlisted chapters keep 0.
                switch (UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter)
                {
                    case 1000:                        
                    case 1002:
                        chapter = 1;
                        break;
                    case 1001:
                        chapter = 4;
                        break;
                }

                CreatePoolItem(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter);
                Placementinfo(chapter, stage);
                break;
            case LANVAREX.GameMode.Boss:
                // Reuses the chapter and stage variables declared in the Guerrilla section.
                // Dungeon chapter 9999 maps to 0 and 10000 to 1, and CreatePoolItem falls to its
                // default for both.
                chapter = 0;
                stage = UnitySingleton<DataManager>.instance.GETBossDungeonStage;
                switch (UnitySingleton<DataManager>.instance.GETBossDungeonChapter)
                {
                    case 9999:
                        chapter = 0;
                        break;
                    case 10000:
                        chapter = 1;
                        break;
                }

                CreatePoolItem(UnitySingleton<DataManager>.instance.GETBossDungeonChapter);
                Placementinfo(chapter, stage);
                break;
        }
    }

    private void CreatePoolItem(int chapter) 
    {
        // Chapters 4, 5, 9, 10 and 1001 use the Stage45 obstacle set; any other value uses the
        // Stage123 set.
        switch (chapter) 
        {
            case 4:
            case 5:        
            case 9:
            case 10:
            case 1001:
                CreatePool(LANVAREX.TK2DResourcesPath.Stage45BarricadePath);
                break;
            default://중앙의 장애물. 1~3
                CreatePool(LANVAREX.TK2DResourcesPath.Stage123BarricadePath);
                break;
        }
    }

    private void Placementinfo(int chapter, int stage)
    {
        // For chapter 2 and stage 3 this gives "Stage2_3_BarricadeInfo"; the suffix "2" names the
        // position layout and "1" the directly placed layout.
        string fileName = string.Format("Stage{0}_{1}_BarricadeInfo", chapter, stage);

        string path = string.Empty;
        GameObject stageBaricadeGo = null;
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Normal:
            case LANVAREX.GameMode.Experience:
                path = LANVAREX.TK2DResourcesPath.BarricadesInfoForStagesPath + fileName + "2";
                GetCreatePosition(path);

                path = LANVAREX.TK2DResourcesPath.BarricadesInfoForStagesPath + fileName + "1";

                break;
            case LANVAREX.GameMode.Guerrilla:

                path = string.Format("{0}{1}/MapInfo/Barricade/{2}2", 
                    LANVAREX.TK2DResourcesPath.GuerrillaMapPath, 
                    UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, 
                    fileName);
                GetCreatePosition(path);

                path = string.Format("{0}{1}/MapInfo/Barricade/{2}1", 
                    LANVAREX.TK2DResourcesPath.GuerrillaMapPath,
                     UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, 
                    fileName);

                break;

            case LANVAREX.GameMode.Boss:

                path = string.Format("{0}{1}/MapInfo/Barricade/{2}2", 
                    LANVAREX.TK2DResourcesPath.BossMapPath, 
                    UnitySingleton<DataManager>.instance.GETBossDungeonChapter, fileName);
                GetCreatePosition(path);

                path = string.Format("{0}{1}/MapInfo/Barricade/{2}1", 
                    LANVAREX.TK2DResourcesPath.BossMapPath,
                     UnitySingleton<DataManager>.instance.GETBossDungeonChapter, 
                    fileName);
                break;

            // In other modes path stays empty and is still passed to LoadPrefap below.
            default:
                break;
        }

        stageBaricadeGo = UnitySingleton<ResourceManager>.instance.LoadPrefap(path);
        NGUITools.ParentAddChild(gameObject, stageBaricadeGo);

        if (stageBaricadeGo != null)
        {
            Transform parent = stageBaricadeGo.transform;            
            int cCount = parent.childCount;
            for (int i = 0; i < cCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child)
                {
                    BarricadeBaseInfo barricade = child.GetComponent<BarricadeBaseInfo>();
                    if (barricade)
                    {
                        // Adding PoolItem marked active puts these directly placed obstacles into
                        // ActvieList next to pooled ones, so AnimationControll reaches them too.
                        PoolItem poolItem = barricade.gameObject.AddComponent<PoolItem>();
                        poolItem.ActiveObject = true;
                        ActvieList.Add(poolItem);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Besides the base handling, PAUSE stops every tk2d animator on active items and RESUME
    /// restarts it from frame 0, not from the frame where it stopped.
    /// </summary>
    public override void AnimationControll (AnimationState state)
    {
        base.AnimationControll(state);

        for (int i = 0, max = ActvieList.Count; i < max; ++i) 
        {
            tk2dSpriteAnimator barricadeObj = ActvieList[i].GetComponent<tk2dSpriteAnimator>();
            if (barricadeObj)
            {
                if (state == AnimationState.PAUSE)
                {
                    barricadeObj.Stop();
                }
                else if (state == AnimationState.RESUME)
                {
                    barricadeObj.PlayFromFrame(0);
                }
            }
        }
    }

    //리스트에 붙어있는 컴포넌트로 Spawn.
    protected override GameObject GetParentOfObjects(GameObject go)
    {
        // Shifts every child's local x by the root's world x and sets local z to 0; with the root
        // at x 5, a child at local (2, 1, 3) becomes (7, 1, 0).
        GameObject root = go;        
        Transform parent = root.transform;

        int count = parent.childCount;

        float parentPosX = parent.transform.position.x;

        for (int i = 0; i < count; ++i)
        {
            Transform child = parent.GetChild(i);

            if (child)
            {
                child.transform.localPosition = ( Vector3.right * (child.transform.localPosition.x + parentPosX) ) +
                                                ( Vector3.up * child.transform.localPosition.y );
            }
        }

        return base.GetParentOfObjects(root);
    }

    /// <summary>
    /// Only children carrying BarricadeBoxBehaviorInfo are recorded, and they need a tk2dSprite on
    /// the same object for the sort order.
    /// </summary>
    protected override void SetSpecialInfo(GameObject child, Vector3 pos)
    {
        BarricadeBoxBehaviorInfo info = child.GetComponent<BarricadeBoxBehaviorInfo>();
        if (info != null)
        {
            BarricadeKeyInfoList.Add(pos, new BarricadeKeyInfo(info.moveSpeed, info.ItemDrop, info.isHorse, info.GetComponent<tk2dSprite>().SortingOrder));
        }
    }

    public void SummonBarricade(Transform moveBarricadeRoot, Transform fixedBarricadeRoot, int currentCount, bool isClear = false)
    {
        // Clearing first drops settings left from the previous set of positions before new ones
        // are registered.
        BarricadeKeyInfoList.Clear();
        
        if (isClear)
        {
            ClearActiveList();
        }
        
        // In parent-move mode the manager returns to the origin; otherwise the base's DistanceX is
        // reset to 0.
        if (isParentMove)
        {
            //this->position = zero 붙으면 부모이동 seting 모드.
            transform.position = Vector3.zero;
        }
        else
        {
            DistanceX = 0;
        }

        if (moveBarricadeRoot)
        {
            GetCreatePosition(moveBarricadeRoot, false);
        }

        if (fixedBarricadeRoot)
        {
            
            // When a child with the fixed root's name already exists under this manager, the
            // passed root is destroyed and a fresh copy is loaded from the Infinity map path for
            // the current selection and stored in InfinityManager's list at currentCount;
            // otherwise the passed root itself is reactivated and attached.
            if (transform.FindChild(fixedBarricadeRoot.name))
            {
                Destroy(fixedBarricadeRoot.gameObject);
                GameObject Obj = NGUITools.ParentAddChild(this.gameObject,
                    UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.InfinityMapPath +
                                                                        UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinitySelectProb +
                                                                        "/MapInfo/Barricade/NotMove/" + fixedBarricadeRoot.name));
                if (Obj != null)
                {
                    UnitySingleton<InfinityManager>.instance.GETFixedBarricadeNotMoveList[currentCount] = Obj.transform;
                    int cnt = Obj.transform.childCount;
                    for (int i = 0; i < cnt; i++)
                    {
                        Transform child = Obj.transform.GetChild(i);
                        if (child)
                        {
                            BarricadeBaseInfo barricade = child.GetComponent<BarricadeBaseInfo>();
                            if (barricade)
                            {
                                PoolItem poolItem = barricade.gameObject.AddComponent<PoolItem>();
                                poolItem.ActiveObject = true;
                                ActvieList.Add(poolItem);
                            }
                        }
                    }
                }
                // Obj.transform needs the load above to have succeeded; a null Obj throws here.
                fixedBarricadeRoot = Obj.transform;
            } 
            else
            {
                fixedBarricadeRoot.gameObject.SetActive(true);
                NGUITools.ParentAddChild(this.gameObject, fixedBarricadeRoot.gameObject);
                if (fixedBarricadeRoot.gameObject != null)
                {
                    int cnt = fixedBarricadeRoot.childCount;
                    for (int i = 0; i < cnt; i++)
                    {
                        Transform child = fixedBarricadeRoot.GetChild(i);
                        if (child)
                        {
                            BarricadeBaseInfo barricade = child.GetComponent<BarricadeBaseInfo>();
                            if (barricade)
                            {
                                PoolItem poolItem = barricade.gameObject.AddComponent<PoolItem>();
                                poolItem.ActiveObject = true;
                                ActvieList.Add(poolItem);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same reset as the two-root overload, but it only registers positions from tran, using
    /// GetCreatePosition's default arguments.
    /// </summary>
    public void SummonBarricade(Transform tran, bool isClear = false)
    {
        BarricadeKeyInfoList.Clear();

        if (isClear)
        {
            ClearActiveList();
        }

        if (isParentMove)
        {
            //this->position = zero 붙으면 부모이동 seting 모드.
            transform.position = Vector3.zero;
        }
        else
        {
            DistanceX = 0;
        }

        if (tran)
        {
            GetCreatePosition(tran);
        }
    }
    //=========등록장소.=========


    //=========객체 활성화.=========
    public override void ActiveObject(PoolItem item, Vector3 key)
    {
        // The base activates the item first; a box whose key has no saved settings then returns
        // without ShowObject, and items that are not boxes but have MapObjectInfo are shown as
        // they are.
        base.ActiveObject(item, key);

        BarricadeBoxBehaviorInfo info = item.GetComponent<BarricadeBoxBehaviorInfo>();
        if (info != null)
        {
            if (BarricadeKeyInfoList != null)
            {
                if (!BarricadeKeyInfoList.ContainsKey(key))
                {
                    return;
                }

                BarricadeKeyInfo keyInfo = BarricadeKeyInfoList[key];

                info.moveSpeed = keyInfo.MoveSpeed;
                info.ItemDrop = keyInfo.ItemDrop;
                info.isHorse = keyInfo.isHorse;
                info.GetComponent<tk2dSprite>().SortingOrder = keyInfo.sortOrder;
                info.ShowObject();
            }
        }
        else
        {
            MapObjectInfo mapObject = item.GetComponent<MapObjectInfo>();

            if (mapObject != null)
            {
                mapObject.ShowObject();
            }
        }
    }
    //=========객체 활성화.=========

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (mBarricadeKeyInfoList != null)
        {
            mBarricadeKeyInfoList.Clear();
        }

        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop and each index still points at a live child.
        if (transform != null && transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i) != null)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }   
        }
    }
}
