/*
 * Manages the pool of collectible items for a stage. It builds the pool at start and, in Normal
 * mode, places the stage's fixed items from a prefab. Items dropped by barricades and NPCs are
 * spawned through those controllers' coroutines. It also applies picked-up items to the play state
 * with an effect, and runs a double-attack buff whose aura and timer share attackX2Effect and a
 * delayed SetBaseValue reset.
 */
using UnityEngine;

public class ItemManager : ObjectPoolBase<ItemManager>
{
    private const string Item = "Item_";

    /// <summary>
    /// Launch velocities for spawned items. The spawners pick with Random.Range(0, 4), which with
    /// ints gives indices 0 to 3 only.
    /// </summary>
    public Vector3[] Force;

	/// <summary>
	/// Aura of the double-attack buff. A non-null value means an aura was shown earlier, and
	/// SetAttackX2OnlyEffectShow resets it before showing a new one.
	/// </summary>
	private GameObject attackX2Effect;
    protected override void Init()
    {
        base.Init();

        StartPosX = 20;
        defaultPoolCount = 5;
        m_isForwardRemove = false;
		isParentMove = true;

        CreatePool(LANVAREX.TK2DResourcesPath.ItemPath);

        Force = new Vector3[5];
        Force[0] = Vector3.one * 6;
        Force[1] = new Vector3(1, 8, 0);
        Force[2] = new Vector3(2, 5, 0);
        Force[3] = new Vector3(3, 3, 0);
        Force[4] = new Vector3(4, 2, 0);

		gameObject.AddComponent<FlowScroll>();

        // Infinity mode places no fixed items; only Normal mode lays out the stage prefab.
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                break;

            case LANVAREX.GameMode.Normal:
                FixedCreationItem();
                break;

        }
    }

    /// <summary>
    /// Loads the prefab for the current chapter and stage and adopts each of its children as an
    /// already active pool item, so they are tracked like spawned ones. Chapter 0 loads nothing.
    /// </summary>
    private void FixedCreationItem()
    {
        var _dataManager = UnitySingleton<DataManager>.instance;

        if (_dataManager.Chapter > 0)
        {
            var _objects
                = UnitySingleton<ResourceManager>.instance.LoadPrefap(string.Format(LANVAREX.TK2DResourcesPath.ItemInfoStagePath, _dataManager.Chapter, _dataManager.Stage));

            NGUITools.ParentAddChild(gameObject, _objects);

            if (_objects)
            {
                float _posX = _objects.transform.position.x;

                Transform _child = _objects.transform;
                int _childCount = _child.childCount;

                for (int i = 0; i < _childCount; i++)
                {
                    Transform _child_ = _child.GetChild(i);

                    // Shifts each child by the loaded object's world x and drops its z: a child at
                    // local (3, 2, 1) under an object at x 10 ends at (13, 2, 0).
                    _child_.transform.localPosition = Vector3.right * (_child_.transform.localPosition.x + _posX) + Vector3.up * _child_.transform.localPosition.y;

                    var _poolItem = _child_.gameObject.AddComponent<PoolItem>();
                    _poolItem.ActiveObject = true;

                    ActvieList.Add(_poolItem);

                    // Pool lists are keyed by object name, so children with equal names share one
                    // list.
                    if (!Pool.ContainsKey(_poolItem.name))
                    {
                        Pool.Add(_poolItem.name, new System.Collections.Generic.List<PoolItem>());
                    }
                    Pool[_poolItem.name].Add(_poolItem);
                }

                GetCreatePosition(_objects.transform, true);
            }
        }
    }

    public override void ActiveObject(PoolItem item, Vector3 key)
    {
        base.ActiveObject(item, key);   
    }

    public GameObject GetItemFromBarricade(BarricadeItemController itemController, LANVAREX.InGameItemGetProbability itemInfo, GameObject go, Vector3 pos, bool isRig = true)
    {
        if (itemInfo != null)
        {
            string _item_key = string.Empty;

            // Chapter 0 spawns a single item. For three probability ids, it draws a random name
            // from _itemList through MathHelper.GetProbability with bounds 0 and 10 instead of
            // using mName.
            if (UnitySingleton<DataManager>.instance.Chapter == 0)
            {
                switch (itemInfo.miValue[1])
                {
                    case 7000013: //1_2 / 주간이벤트 보상용
                    case 7000014:
                    case 7000015:
                        string[] _itemList = new[] { "Mandoo", "Mandoos", "Chicken", "Duck", "Doragi", "Ginseng", "Drink", "AppleGreen", "AppleRed", "Pig", "Doll" };
                        int _index = MathHelper.GetProbability(0, _itemList.Length - 1);
                        _item_key = _itemList[_index];
                        break;
                    default:
                        _item_key = itemInfo.mName;
                        break;
                }

                return GetItemBarricade(itemController, string.Format("{0}{1}", Item, _item_key), pos, isRig);
            }
            else
            {
                string _itemName = string.Empty;

                // While the event flag is set and the mode is not Experience, Mandoo items become
                // pumpkins. "Mandoos" is tested first because "Mandoo" is also a substring of it.
                if (CustomPlayerPrefs.GetBoolData(LANVAREX.DataKey.HalloweenEventing) &&
                    UnitySingleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Experience)
                { 
                    if (itemInfo.mName.Contains("Mandoos"))
                        _itemName = string.Format("{0}{1}", Item, "Pumpkins");
                    else if (itemInfo.mName.Contains("Mandoo"))
                        _itemName = string.Format("{0}{1}", Item, "Pumpkin");
                    else
                        _itemName = string.Format("{0}{1}", Item, itemInfo.mName);

                }
                else
                { 
                    _itemName = string.Format("{0}{1}", Item, itemInfo.mName);
                }

                // miValue[2] sets how many items spawn. The result is always null, since
                // GetItemBarricade returns null and the spawning runs later in the controller's
                // coroutine.
                return GetItemBarricade(itemController, _itemName, pos, isRig, itemInfo.miValue[2]);
            }
        }

        return null;
    }

    /// <summary>
    /// Hands the work to the NPC controller's coroutine and returns null, so spawned items are not
    /// given back to the caller.
    /// </summary>
    public GameObject GetItem(NPCItemController controller, string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        controller.GetItemInfo(key, pos, isRig, count);

        return null;
    }

    /// <summary>
    /// Spawns every item in the same frame. The item is returned only when count is 1; larger
    /// counts spawn all the items and return null.
    /// </summary>
    public GameObject GetItem(string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        for (int i = 0; i < count; ++i)
        {
            PoolItem _poolItem = UnitySingleton<ItemManager>.instance.GetBreaksObject(key);
            UnitySingleton<ItemManager>.instance.ActiveObject(_poolItem, pos);

            _poolItem.transform.position = pos;

            if (isRig && !UnitySingleton<InGamePlayManager>.instance.GETIsThumBoosterMagnet)
                _poolItem.rigidbody2D.velocity = UnitySingleton<ItemManager>.instance.Force[Random.Range(0, 4)];

            _poolItem.rigidbody2D.gravityScale = 1;

            _poolItem.GetComponent<MapObjectInfo>().ShowObject();

            if (count == 1)
                return _poolItem.gameObject;
        }

        return null;
    }

    public GameObject GetItemBarricade(BarricadeItemController controller, string key, Vector3 pos, bool isRig = true, int count = 1)
    {
        controller.GetBoxItemInfo(key, pos, isRig, count);

        return null;
    }

    /// <summary>
    /// Applies a picked-up item to the play state and shows its effect at createEffectPos, or at
    /// the player when that argument keeps its zero default.
    /// </summary>
    public void AcquisitionItem(LANVAREX.InGameItemType type, int iValue, Vector3 createEffectPos = new Vector3(), params object[] moreValue)
    {
        var _inGamePlayManager = UnitySingleton<InGamePlayManager>.instance;

        string _sendMessage;
        string _effectName = null;
        _sendMessage = null;
        bool _isFollow = true;

        switch (type)
        {
            case LANVAREX.InGameItemType.RecoveryHP:
                _inGamePlayManager.GetPlayerInfo.RecoveryHPInfo(iValue);
                _sendMessage = "SetString";
                _effectName = "HPEffect";

                //HP회복 퀘스트
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000007, 1);
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000020, 1);

                break;

            case LANVAREX.InGameItemType.RecoverySP:
                _inGamePlayManager.GetPlayerInfo.RecoverySPInfo(iValue);
                _sendMessage = "SetString";
                _effectName = "SPEffect";
                break;

            case LANVAREX.InGameItemType.IncreaseMoney:
                _inGamePlayManager.Money = iValue;
                // Gold sends no message, so its effect neither receives the value nor is parented
                // to the player.
                _sendMessage = null;
                _effectName = "GoldEffect";

                //돈 회득 퀘스트
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000006, iValue);
                Singleton<QuestManager>.instance.GlobalQueckCheck(24000019, iValue);

                break;

            case LANVAREX.InGameItemType.IncreaseScore:
                _inGamePlayManager.Score = iValue;
                // The score effect is not parented to the player, so it stays where it was shown.
                _isFollow = false;
                _sendMessage = "SetString";
                _effectName = "ScoreEffect";
                break;
        }

        // A position of exactly Vector3.zero counts as not given, so an effect wanted at the world
        // origin appears at the player instead.
        GameObject _effect = UnitySingleton<EffectManager>.instance.ShowEffect(_effectName, (createEffectPos == Vector3.zero ? _inGamePlayManager.GetPlayer.Position : createEffectPos));

        if (_effect && !UtilManager.StringNullCheck(_sendMessage))
        {
            // The value reaches the effect by SendMessage. With DontRequireReceiver, an effect
            // without a SetString method ignores it without error.
            _effect.SendMessage(_sendMessage, iValue, SendMessageOptions.DontRequireReceiver);
            if (_isFollow)
            {
                _effect.transform.parent = _inGamePlayManager.GetPlayer.transform;
            }
        }
    }

	/// <summary>
	/// The aura is shown before the timer is set. SetAttackX2OnlyEffectShow may call SetBaseValue,
	/// which clears the flags, so the new flags are set only after that call.
	/// </summary>
	public void AttackX2(bool isSkill, float setTime)
	{
		SetAttackX2OnlyEffectShow ();
		SetAttackX2Time (isSkill, setTime);
	}

	/// <summary>
	/// Resetting an existing aura also hides it and deactivates the StageItem002 booster before the
	/// new aura is shown.
	/// </summary>
	public void SetAttackX2OnlyEffectShow()
	{
		if (attackX2Effect != null)
		{
			SetBaseValue ();
		}
		attackX2Effect = UnitySingleton<EffectManager>.instance.ShowEffect ("Red_Aura", UnitySingleton<InGamePlayManager>.instance.GetPlayer.Position);
		if (attackX2Effect != null)
		{
			// Parented to the player so the aura moves with it.
			attackX2Effect.transform.parent = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform;
		}
	}

	public void SetAttackX2Time(bool isSkill, float setTime)
	{
		// Exactly one of the two flags ends up true, marking whether the skill or the booster gave
		// the buff.
		if (isSkill)
		{
			UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 = true;
			UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = false;
		}
		else
		{
			UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 = false;
			UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = true;
		}

		// Cancelling any pending reset restarts the timer, so a repeat call lasts setTime from now
		// instead of ending at the earlier deadline. The string must match SetBaseValue's name, or
		// the reset never runs.
		if (IsInvoking ("SetBaseValue"))
			CancelInvoke("SetBaseValue");

		Invoke("SetBaseValue", setTime);
	}

    protected override void InActiveObjectCheck()
    {
        base.InActiveObjectCheck();
    }


	private void SetBaseValue()
	{
		UnitySingleton<InGamePlayManager>.instance.GETSkillAttackX2 = false;
		UnitySingleton<InGamePlayManager>.instance.GETThumBoosterAttackX2 = false;
		UnitySingleton<EffectManager>.instance.HideEffect ("Red_Aura", true);

		UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.BoosterItemDeActive("StageItem002");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		// Unity defers Destroy to the end of the frame, so childCount stays fixed during the loop
		// and every child is visited.
		if (transform != null && transform.childCount > 0)
		{
			for (int i = 0; i < transform.childCount; i++) {
				if (transform.GetChild(i) != null)
				{
					Destroy(transform.GetChild(i).gameObject);
				}
			}
		}
	}
}
