using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// pool object base class
/// </summary>
public class ObjectPoolBase< T > : UnitySingleton<T>  where T : ObjectPoolBase<T> 
{
    protected bool isParentMove ;
    /// <summary>
    /// The m_is forward remove.
    /// </summary>
	protected bool m_isForwardRemove = true;

  
    public enum AnimationState
    {
        PAUSE = 0 , RESUME
    }
    /// <summary>
    /// The m_start pos x.
    /// </summary>
	protected float StartPosX = 20f;
    /// <summary>
    /// StartPosX return
    /// </summary>
    public float GETStartPosX
    {
        get
        {
            return StartPosX;
        }
    }
    /// <summary>
    /// The m_end pos x.
    /// </summary>
	protected float EndPosX = -3f;
    /// <summary>
    /// The DistanceX.
    /// </summary>
    protected float DistanceX;
    /// <summary>
    /// cached transform
    /// </summary>
    private Transform transform;

    /// <summary>
    /// pool varible
    /// </summary>
    Dictionary<string, List<PoolItem>> mPool;
    /// <summary>
    /// Gets the pool.
    /// </summary>
    /// <value>The pool.</value>
	public Dictionary<string , List<PoolItem>> Pool
    {
        get
        {
            if( mPool == null )
            {
                mPool = new Dictionary<string, List<PoolItem>>();
            }
            return mPool;
        }
    }
    /// <summary>
    /// The m_position info.
    /// </summary>
    Dictionary<Vector3, string> mPosPool;
    /// <summary>
    /// Gets the m_position pool.
    /// </summary>
    /// <value>The m_position pool.</value>
	protected Dictionary<Vector3 , string> PosPool
    {
        get
        {
            if( mPosPool == null )
            {
                mPosPool = new Dictionary<Vector3, string>();
            }
            return mPosPool;
        }
    }
    /// <summary>
    /// pos pool count
    /// </summary>
    public int PosPoolCount
    {
        get{ return PosPool.Count; }
    }
    /// <summary>
    /// active list
    /// </summary>
    List< PoolItem > mActvieList;
    /// <summary>
    /// Gets the m_actvie list.
    /// </summary>
    /// <value>The m_actvie list.</value>
    public List< PoolItem > ActvieList
    {
        get
        {
            if( mActvieList == null )
            {
                mActvieList = new List< PoolItem >();
            }
            return mActvieList;
        }
    }
    /// <summary>
    /// Awake
    /// </summary>
    protected override void AwakeInit()
    {
        // Cleared before base setup, so this pool does not survive scene loads.
        isUseDontDestroyOption = false;
        base.AwakeInit();
    }
    /// <summary>
    /// init logic
    /// </summary>
    protected override void Init()
    {
        base.Init();
        // Cached because the field hides Component.transform, so later reads use this copy.
        transform = base.transform;
    }
    /// <summary>
    /// The m_default pool count.
    /// </summary>
    protected int defaultPoolCount = 1;

    /// <summary>
    /// Creates the pool item.
    /// </summary>
    /// <returns>The pool item.</returns>
    /// <param name="ob">Ob.</param>
    protected PoolItem CreatePoolItem(UnityEngine.Object ob)
    {
        GameObject go = UnitySingleton<ResourceManager>.instance.LoadPrefap(ob, gameObject);
        // Copies start hidden and flagged unused so GetBreaksObject can hand them out.
        go.SetActive(false);
        PoolItem item = go.GetComponent<PoolItem>();
        if (item)
        {
            item.ActiveObject = false;
            return item;
        }
        // Prefabs without a PoolItem get one added, so every pooled copy carries the component.
        return go.AddComponent<PoolItem>();
    }
    /// <summary>
    /// per same object creating 
    /// </summary>
    /// <param name="defaultCreateCount">Default create count.</param>
    /// <param name="path">Path.</param>
    protected bool CreatePool( string path = null ,int defaultCreateCount = -1)
    {
        if (UtilManager.StringNullCheck(path) == false)
        {
            UnityEngine.Object[] temp_objs = UnitySingleton<ResourceManager>.instance.MultiLoadPrefab(path);
            for (int a = 0; a < temp_objs.Length; a++)
            {
                List<PoolItem> itemList = new List<PoolItem>();
                // -1 means use defaultPoolCount; zero skips the prefab and it gets no pool entry.
                int createCount = GetCreateCount(defaultCreateCount);
                if (createCount == 0)
                    continue;
                for (int i = 0; i < createCount; i++)
                {
                    itemList.Add(CreatePoolItem(temp_objs[a]));
                }
                // Pool keys are prefab names; a second prefab with the same name makes Add throw.
                Pool.Add(temp_objs[a].name, itemList);
            }
            Resources.UnloadUnusedAssets();
        }
        return true;
    }
    /// <summary>
    /// pool per one object creating
    /// </summary>
    /// <returns><c>true</c>, if pool one object was created, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    /// <param name="defaultCreateCount">Default create count.</param>
    protected bool CreatePoolOneObject(string path, int defaultCreateCount = -1)
    {
        if (UtilManager.StringNullCheck(path) == false)
        {
			UnityEngine.Object temp_obj = UnitySingleton<ResourceManager>.instance.LoadPrefap( path );
            if (temp_obj == null)
                return false;
            List<PoolItem> itemList = new List<PoolItem>();
            int createCount = GetCreateCount(defaultCreateCount);
            // A zero count reports failure and no pool entry is added.
            if (createCount == 0)
                return false;
            for (int i = 0; i < createCount; i++)
            {
                itemList.Add(CreatePoolItem(temp_obj));
            }
            Pool.Add(temp_obj.name, itemList);
            Resources.UnloadUnusedAssets();
        }
        return true;
    }
	/// <summary>
	/// pool per one single object creation
	/// </summary>
	/// <returns><c>true</c>, if pool one object infinity was created, <c>false</c> otherwise.</returns>
	/// <param name="path">Path.</param>
	/// <param name="defaultCreateCount">Default create count.</param>
	protected bool CreatePoolOneObjectInfinity(string path, int defaultCreateCount = -1)
	{
		if (UtilManager.StringNullCheck(path) == false)
		{
            UnityEngine.Object temp_obj = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<GameObject>(path);
			if (temp_obj == null)
				return false;
			List<PoolItem> itemList = new List<PoolItem>();
			int createCount = GetCreateCount(defaultCreateCount);
			if (createCount == 0)
				return false;
			for (int i = 0; i < createCount; i++)
			{
				itemList.Add(CreatePoolItem(temp_obj));
			}
			Pool.Add(temp_obj.name, itemList);
			Resources.UnloadUnusedAssets();
		}
		return true;
	}
   
   
    private int GetCreateCount(int defaultCreateCount)
    {
        // Only -1 selects the default; other negatives yield a count at which the fill loop never
        // runs.
        return defaultCreateCount == -1 ? defaultPoolCount : defaultCreateCount;
    }
    /// <summary>
    /// All animation recurrence
    /// </summary>
    public void AllAnimationStart()
    {
        AnimationControll(AnimationState.RESUME);
    }
    /// <summary>
    /// All animation stop
    /// </summary>
    public void AllAnimationStop()
    {
        AnimationControll(ObjectPoolBase<T>.AnimationState.PAUSE);
    }
    /// <summary>
    /// per active animation stop or recurrence
    /// </summary>
    /// <param name="state">状態</param>
    public virtual void AnimationControll(AnimationState state)
    {
        for (int i = 0; i < ActvieList.Count; i++)
        {
            tk2dSpriteAnimator ani = ActvieList[i].GetComponent<tk2dSpriteAnimator>();
            if (ani)
            {
                if ( state == AnimationState.PAUSE)
                {
                    ani.Pause();
                }
                else if( state == AnimationState.RESUME )
                {
                    ani.Resume();
                }
            }
        }
    }
    
    /// <summary>
    /// Gets the position of the create.
    /// </summary>
    /// <returns><c>true</c>, if create position was gotten, <c>false</c> otherwise.</returns>
	/// <param name="path">path</param>
    /// <param name="group">parent gameobject</param>
    protected virtual bool GetCreatePosition( string path , GameObject group = null)
    {
        if (group == null)
            group = gameObject;
        if (UtilManager.StringNullCheck(path))
            return false;
        GameObject obj_temp = UnitySingleton<ResourceManager>.instance.LoadPrefap( path );
       
        if( obj_temp != null )
        {
            GetParentOfObjects(obj_temp);
        }
        // The prefab is passed to NGUITools.NotInstantiateAddChild rather than a copy, and the
        // result is then read as a layout whose children give positions.
        obj_temp = NGUITools.NotInstantiateAddChild(group, obj_temp);
        if( obj_temp == null)
                return false;
        Transform gTransForm = obj_temp.transform;
        GetCreatePosition(gTransForm, true);
        return true;
    }
    protected virtual GameObject GetParentOfObjects(GameObject go) 
    {
        return go;
    }
    /// <summary>
    /// info	: Transform Info
    /// isDestory	: now Info Destory
    /// </summary>
    protected void GetCreatePosition(Transform info, bool isDestory = true)
    {
        info.gameObject.SetActive(false);

        int childCount = info.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            Transform child = info.GetChild(i);
            // When the layout object is destroyed afterwards, local positions are stored, relative
            // to its parent; otherwise world positions.
            Vector3 pos = isDestory ? child.localPosition : child.position;
            // Positions act as exact keys, so a second child at the same spot is dropped and never
            // spawned.
            if (!PosPool.ContainsKey(pos))
            {
                PosPool.Add(pos, child.name);
                SetSpecialInfo(child.gameObject, pos);
            }
        }
        if (isDestory)
        {
            // Only the recorded positions and names are kept; the layout object itself is thrown
            // away.
            UnityEngine.Object.Destroy(info.gameObject);
            System.GC.Collect();
        }
    }
	/// <summary>
	/// if you need in special information add this function is set up child gameobject position and information.
	/// difference object please override this function
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="pos">Position.</param>
    protected virtual void SetSpecialInfo(GameObject child, Vector3 pos)
    { }
  
    /// <summary>
    /// Needed pool per key changed 
    /// </summary>
    /// <param name="targetKey">Target key.</param>
    /// <param name="replacedKey">Replaced key.</param>
    protected void ChangeKey(string targetKey , string replacedKey)
    {
        if (UtilManager.StringNullCheck(targetKey) || UtilManager.StringNullCheck(replacedKey))
            return;
        if (Pool.ContainsKey(targetKey))
        {
            // Moves the list to a new name; if replacedKey is already present, Add throws after
            // the old key is gone.
            List<PoolItem> temp = Pool[targetKey];
            Pool.Remove(targetKey);
            Pool.Add(replacedKey, temp);
        }
    }
    /// <summary>
    /// Gets the breaks object, that means you are using GameObject but it is not enough , please pool item is add me
    /// </summary>
    /// <returns>The breaks object.</returns>
    /// <param name="name">Name.</param>
    public virtual PoolItem GetBreaksObject(string name)
    {
        // Unknown or null names fall back to searching every loaded GameObject, including inactive
        // assets, and register a one-item pool under that name; the result is null when nothing
        // matches.
        if (UtilManager.StringNullCheck(name) || !Pool.ContainsKey(name) || Pool[name] == null )
        {
            PoolItem item = null;
            List< PoolItem > nullList = new List<PoolItem>();
            UnityEngine.Object []temp_obj = Resources.FindObjectsOfTypeAll(typeof(GameObject));
          
            UnityEngine.Object rt = null;
            for (int i = 0 , length = temp_obj.Length;  i < length; i++)
            {
                if (temp_obj[i].name.CompareTo(name) == 0)
                {
                    rt = temp_obj[i];
                    break;
                }
            }
            if (rt != null)
            {
                item = CreatePoolItem(rt);
                nullList.Add(item);
                // Dictionary.Add throws if the key exists, which happens when it maps to a null
                // list.
                Pool.Add(name, nullList);
            }
           
            return item;
        }
        List<PoolItem> list = Pool[name];
        for (int i = 0, count = list.Count ; i < count ; ++i)
        {
            // Hands out the first item not yet in use; callers must mark it active, or the same
            // item is returned again.
            if ( !list[i].ActiveObject )     // 아직 사용중이 아닌애를 찾아 리턴해주고 
            {
                return list[i];                
            }
        }
        // Every item is in use; only templates that may be hidden get a new copy, otherwise the
        // first item is shared. An empty list would throw here.
        if (list[0].isNoneInActive == false )       // 비활성화가 가능한가?
        {                                                               // 비활성화가 가능한 애만 생성합니다.
            PoolItem item = null;
            // Unity's overloaded null check is true for a destroyed object, so a destroyed
            // template is rebuilt from the EffectManager child of the same name.
            if (list[0] == null)
            {
                Transform effectLink = GameObject.Find("EffectManager").transform.FindChild(name);
                if (effectLink)
                {
                    item = CreatePoolItem(effectLink);
                    list.Add(item);
                    return item;
                }
            }
            else
            {
                item = CreatePoolItem(list[0].gameObject);
                list.Add(item);
            }
            return item;
        }
        return list[ 0 ];
    }

    /// <summary>
    /// We set up a dependency in active object
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="item">Item.</param>
    /// <param name="key">Key.</param>
    public virtual void ActiveObject(PoolItem item, Vector3 key)
    {
        if (item != null && item.gameObject != null)
        { 
            item.gameObject.SetActive( true);
            item.ActiveObject = true;
            ActvieList.Add(item);
        }
    }
    /// <summary>
    /// We set up a dependency in in active object
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="item">Item.</param>
    public virtual void DeActiveObject(PoolItem item)
    {
        if (item != null && item.gameObject != null)
        {
            item.gameObject.SetActive( false );
            item.ActiveObject = false;
            // Items are removed only when listed, so deactivating twice does no harm.
            if (ActvieList.Contains(item))
                ActvieList.Remove(item);
        }
    }
    /// <summary>
    /// per checking active state and inactive state
    /// </summary>
    protected virtual void ActiveObjectCheck()
    {
        // In parent-move mode the pool root scrolls left, so its negated x is how far the level
        // has advanced; e.g. root at x=-50 gives 50, and a stored x of 68 comes due once 50+20 >=
        // 68.
        float allObjectPosition = -transform.position.x;
        foreach (Vector3 vecKey in PosPool.Keys)
        {
            // Without parent movement, a stored position is due once it lies within StartPosX of
            // the inverted barricade offset; with it, once advance plus StartPosX reaches it.
            if ((isParentMove == false && vecKey.x <= (-DistanceX + StartPosX)) || (isParentMove && (((allObjectPosition + StartPosX) >= vecKey.x))))
            {
                // GetBreaksObject may return null when no template exists; that position is then
                // dropped without spawning.
                PoolItem temp = GetBreaksObject(PosPool[vecKey]);       
                if (temp == null)
                {
                    PosPool.Remove(vecKey);
                    return;
                }
                Vector3 pos = vecKey;
                if (isParentMove)
                {
                    // Stored positions are level coordinates, so in parent-move mode the advance
                    // is subtracted to land the item at its current on-screen x; e.g. 68 - 50 =
                    // 18.
                    pos.x -= (allObjectPosition);
                }
                else
                {
                    pos.x += DistanceX;
                }
                pos.z = 0;
                temp.transform.position = pos;
                ActiveObject(temp, vecKey);
                // Removing a key ends the foreach, so the method must return right after; this
                // also limits spawning to one position per frame.
                PosPool.Remove(vecKey);
                return;
            }
        }
    }
    /// <summary>
    /// clear_active_list
    /// </summary>
    /// <param name="isPosPool">If set to <c>true</c> is position pool.</param>
    public void ClearActiveList( bool isPosPool = false)
    {
        // Null entries are skipped but still dropped by Clear; stored positions stay unless
        // isPosPool is true.
        for (int i = 0 , length = ActvieList.Count ; i < length; i++)
        {
            PoolItem item = ActvieList[i];
            if (item)
            {
                item.ActiveObject = false;
                item.gameObject.SetActive(false);
            }
        }
        ActvieList.Clear();
        if (isPosPool)
        {
            PosPool.Clear();
        }
    }

    /// <summary>
    /// per active object inactive
    /// </summary>
    protected virtual void InActiveObjectCheck()
    {
        for (int i = 0; i < ActvieList.Count; i++)
        {
            PoolItem poolItem = ActvieList[i];
            if( poolItem )
            {
                Vector3 pos = poolItem.transform.position;
                if( poolItem.isNoneInActive == false )
                {
                    // Items past StartPosX (when forward removal is on), left of EndPosX, below
                    // y=-3, or already flagged inactive are hidden; items marked isNoneInActive
                    // are never hidden here.
                    if ( (m_isForwardRemove && (pos.x > StartPosX)) || ((pos.x < EndPosX || pos.y < -3) || poolItem.ActiveObject == false))
                    {
                        // RemoveAt shifts later entries, so the scan stops and resumes next frame,
                        // hiding at most one item per frame.
                        ActvieList.RemoveAt(i);
                        poolItem.gameObject.SetActive(false);
                        poolItem.ActiveObject = false;
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// per one frame pool 
    /// </summary>
    protected virtual void Update()
    {
        // The pool pauses fully while the game is not running, so nothing spawns or despawns then.
        if ( !UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun )
            return;
        if (PosPool != null && PosPool.Count > 0)
        {
            // The offset is refreshed only without parent movement, since only that mode reads
            // DistanceX.
            if( isParentMove == false )     // 부모가 아닐시에만 범위를 다시 잡아주고
                rangeFinding();             
            ActiveObjectCheck();            // 오브젝트의 활성화 되지 않은것의 범위를 체크!
        }
        InActiveObjectCheck();              // 지나간 액티브 오브젝트의 비활성화
    }
    /// <summary>
    /// need in dinstance attaching object
    /// </summary>
    protected virtual void rangeFinding()
    {
        // If no barricade instance exists, DistanceX keeps its last value, zero at start.
        if (UnitySingleton<BarricadeManager>.instance)
            DistanceX = UnitySingleton<BarricadeManager>.instance.transform.position.x;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if( mPool != null)
        {
            mPool.Clear();
        }
        if( mPosPool != null)
        {
            mPosPool.Clear();
        }
        if( mActvieList != null)
        {
            mActvieList.Clear();
        }		
    }
}
