/*
 * Pools tk2d effect objects for a scene, then shows, moves, layers and hides them. Init fills
 * pools picked from the game mode, chapter, selected character and equipped skill card. It passes
 * some loaded names to ChangeKey together with fixed keys such as "SuperAttack" or
 * "PC_ATTACTEFFECT". The ShowEffect overloads take a pool item, by object or by name, and
 * ReturnShowEffect sorts, activates, places, scales and parents it, then starts its animator and
 * EffectBase. GetEffect, UpdateEffectPosition and HideEffect read the inherited Pool dictionary
 * and each PoolItem's ActiveObject flag directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EffectManager : ObjectPoolBase<EffectManager>
{
    private Transform mMoveParent = null;
    private Transform mNotMoveParent = null;

    /// <summary>
    /// Pool size used only by ItemEffectCreate; it is separate from the inherited defaultPoolCount
    /// set in Init.
    /// </summary>
    private int ItemDefaultPoolCount = 5;  

    protected override void Init()
    {
        base.Init();

        StartPosX = 13f;
        EndPosX = -15f;
        defaultPoolCount = 5;

        // Shown effects go under one of these two children. The moving one carries FlowScroll and
        // the other does not, so isMoveing picks whether an effect travels with that component's
        // motion.
        mMoveParent = new GameObject("Move_Parent").transform;
        mMoveParent.parent = transform;
        mMoveParent.gameObject.AddComponent<FlowScroll>();
        mNotMoveParent = new GameObject("Not_MoveParent").transform;
        mNotMoveParent.parent = transform;

        // Item, NPC, super attack and character pools are all built here, before any ShowEffect
        // call can find them by name.
        ItemEffectCreate();
        NPCEffectCreate();
        SuperAttackEffectCreate();
        CharacterEffectCreate();
    }

    //이펙트 미리 생성
    private void CharacterEffectCreate()
    {
        // The common PC pool is always built, whichever character is selected.
        CreatePool(LANVAREX.TK2DResourcesPath.PCCommonEffectPath, 1);
        LANVAREX.PlayerCharacterType selectChar = LANVAREX.PlayerCharacterType.None;
        // Experience mode reads a separate character selection from the account manager.
        if (UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
        {
            selectChar = Singleton<PlayerAccountManager>.instance.ExperienceSelectChar;
        }
        else
        {
            selectChar = Singleton<PlayerAccountManager>.instance.selectChar;
        }

        // Each character adds its own pools: joun gets blade only, kuwan blade plus its own,
        // jangbi blow plus its own, lorrovio blow plus blade; None or any other value adds
        // nothing.
        switch (selectChar)
        {
            case LANVAREX.PlayerCharacterType.joun:  
                CreatePool(LANVAREX.TK2DResourcesPath.PCBladeEffectPath, 1);
                break;
            case LANVAREX.PlayerCharacterType.kuwan:
                CreatePool(LANVAREX.TK2DResourcesPath.PCBladeEffectPath, 1);
                CreatePool(LANVAREX.TK2DResourcesPath.PCKuwanwooEffectPath, 1);
                break;
            case LANVAREX.PlayerCharacterType.jangbi:
                CreatePool(LANVAREX.TK2DResourcesPath.PCBlowEffectPath, 1);
                CreatePool(LANVAREX.TK2DResourcesPath.PCJangBiEffectPath, 1);
                break;
            case LANVAREX.PlayerCharacterType.lorrovio:
                CreatePool(LANVAREX.TK2DResourcesPath.PCBlowEffectPath, 1);
                CreatePool(LANVAREX.TK2DResourcesPath.PCBladeEffectPath, 1);
                break;
            default:
                break;
        }

        CreatePool(LANVAREX.TK2DResourcesPath.PublicCommonEffectPath, 1);

        // Horse and flag pools exist only past chapter 0 and outside Infinity mode, so showing
        // them in other cases finds no pool.
        if (UnitySingleton<DataManager>.instance.Chapter > 0 && UnitySingleton<DataManager>.instance.GETGameMode != LANVAREX.GameMode.Infinity)
        {
            CreatePool(LANVAREX.TK2DResourcesPath.PCHorseEffectPath, 1);
            CreatePool(LANVAREX.TK2DResourcesPath.FlagEffectPath + "Public_Flag", 1);
        }

        LANVAREX.PCStat pcStatus = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus;
        // The player's stat names for the attack effects are passed with fixed keys, so other code
        // can ask for "PC_ChargeAttack" and "PC_ATTACTEFFECT" whichever effect the stats name.
        ChangeKey(pcStatus.ChargeAttackEffect, "PC_ChargeAttack");
        ChangeKey(pcStatus.AttackEffect, "PC_ATTACTEFFECT");
    }

    //궁극기
    private void SuperAttackEffectCreate()
    {
        LANVAREX.TableSkillCard equipItem = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
        // With no equipped card name, neither "SuperAttack" nor "PC_SuperAttack" pool is built.
        if (UtilManager.StringNullCheck(equipItem.name))
        {
            return;
        }

        string effectName = string.Empty;
        string path = string.Empty;

        // Ids above 6000028 load from the monster path with name plus replaceName; e.g. 6000029
        // takes that branch, while 6000028 itself uses the plain path and name alone.
        if (equipItem.id > 6000028)
        {
            path = LANVAREX.TK2DResourcesPath.SuperAttackEffectMonsterPath;
            effectName = equipItem.name + equipItem.replaceName;
        }
        else
        {
            path = LANVAREX.TK2DResourcesPath.SuperAttackEffectPath;
            effectName = equipItem.name;
        }

        CreatePool(path + effectName, 1);
        ChangeKey(effectName, "SuperAttack");

        // The charge pool is named by the card's effectName field, not by name.
        CreatePool(LANVAREX.TK2DResourcesPath.SuperAttackChargeEffectPath + equipItem.effectName, 1);
        ChangeKey(equipItem.effectName, "PC_SuperAttack");
    }

    private void NPCEffectCreate()
    {
        // Modes without a case here build no NPC special effect pool.
        switch (UnitySingleton<DataManager>.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                Dictionary<int, LANVAREX.InfinityPoolInfo> dic = UnitySingleton<DataManager>.instance.InfinityPoolInfoDictionary;
                foreach (int key in dic.Keys)
                {
                    // Names of length 0 or 1 are skipped; a pool for stage key 3 loads from
                    // NpcEffectPath + "Stage3/Special/" + the name.
                    if (dic[key].EffectName.Length > 1)
                    {
                        CreatePoolOneObjectInfinity(LANVAREX.TK2DResourcesPath.NpcEffectPath + "Stage" + key + "/Special/" + dic[key].EffectName);
                    }
                }
                break;
            case LANVAREX.GameMode.Guerrilla:       
            CreatePool(LANVAREX.TK2DResourcesPath.GuerrillaNpcStageSpecialEffectPath, 1);
                break;
            case LANVAREX.GameMode.Boss:
                CreatePool(LANVAREX.TK2DResourcesPath.BossNpcStageSpecialEffectPath, 1);
                break;
            case LANVAREX.GameMode.Normal:
            case LANVAREX.GameMode.Experience:
                CreatePool(LANVAREX.TK2DResourcesPath.NpcStageSpecialEffectPath, 1);
                break;
        }
    }

    private void ItemEffectCreate()
    {
        CreatePool(LANVAREX.TK2DResourcesPath.ItemEffectPath, ItemDefaultPoolCount);    
    }

    /// <summary>
    /// Not called from Init, so the lock-on pool exists only after a caller runs this.
    /// </summary>
    public void LockOnEffectCreate()
    {
        CreatePool(LANVAREX.TK2DResourcesPath.PublicLockOnEffectPath, 1);
    }

    //보스 이펙트
    public void BossEffectCreate(LANVAREX.GameMode gameMode)
    {
        switch (gameMode)
        {
            case LANVAREX.GameMode.Normal:
                StringBuilder Npcpath = new StringBuilder(LANVAREX.TK2DResourcesPath.NpcStageEffectPath);
                // Normal mode loads "FinalBoss" when Stage equals MaxStage and "MiddleBoss" for
                // every other stage.
                Npcpath.Append(UnitySingleton<DataManager>.instance.Stage == LANVAREX.Common.MaxStage ? "FinalBoss" : "MiddleBoss");
                CreatePool(Npcpath.ToString(), 1);
                break;
            case LANVAREX.GameMode.Boss:
                StringBuilder path = new StringBuilder(LANVAREX.TK2DResourcesPath.BossNpcStageEffectPath);
                // Modes other than Normal and Boss build no boss pool.
                path.Append("Boss/");
                CreatePool(path.ToString(), 1);
                break;
        }
    }

    public GameObject ShowEffect(GameObject effect, Vector3 positon, float scale = 1f, bool isMoveing = false, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger = null, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // An object without PoolItem gives null here, and ReturnShowEffect then returns null
        // without showing it.
        PoolItem Item = effect.GetComponent<PoolItem>();
        return ReturnShowEffect(Item, positon, scale, isMoveing, trigger, complete);
    }

    public GameObject ShowEffect(string EffectName, Vector3 positon, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // Forwards with scale 1 and the static parent, so trigger and complete can be given
        // without naming scale.
        return ShowEffect(EffectName, positon, 1f, false, trigger, complete);
    }

    public GameObject ShowEffect(string EffectName, Vector3 positon, float scale = 1f, bool isMoveing = false, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger = null, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        PoolItem Item = GetBreaksObject(EffectName);
        return ReturnShowEffect(Item, positon, scale, isMoveing, trigger, complete);
    }

    public EffectDamageBase ShowDamageEffect(string EffectName, Vector3 positon, float scale = 1f, bool isMoveing = false, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger = null, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete = null)
    {
        // The damage component is added on first use and stays on the pooled object, so later
        // shows reuse it.
        GameObject Obj = ShowEffect(EffectName, positon, scale, isMoveing, trigger, complete);
        if (Obj)
        {
            EffectDamageBase dmgBase = Obj.GetComponent<EffectDamageBase>();
            if (dmgBase == null)
            {
                dmgBase = Obj.AddComponent<EffectDamageBase>();
            }
            return dmgBase;
        }
        return null;
    }

    private GameObject ReturnShowEffect(PoolItem item, Vector3 positon, float scale, bool isMoveing, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> trigger, Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> complete)
    {
        if (item == null)
        {
            return null;
        }

        GameObject Obj = item.gameObject;
        // Sorting order is set before the item is activated and placed.
        tk2dSortLayer(ref Obj);
        ActiveObject(item, positon);
        item.transform.position = positon;
        item.transform.localScale = Vector3.one * scale;
        // Setting Transform.parent keeps the world position just assigned.
        item.transform.parent = isMoveing == true ? mMoveParent : mNotMoveParent;

        tk2dSpriteAnimator animator = item.GetComponent<tk2dSpriteAnimator>();
        if (animator != null)
        {
            // Both callbacks are replaced on each show, so passing null clears handlers left from
            // an earlier use of the same pooled object.
            animator.Play();
            animator.AnimationEventTriggered = trigger;
            animator.AnimationCompleted = complete;
        }

        EffectBase effect = item.GetComponent<EffectBase>();
        if (effect != null)
        {
            effect.ShowEffect();
        }

        return item.gameObject;
    }

    public void UpdateEffectPosition(string effectName, Vector3 position)
    {
        GameObject obj = null;
        // Prefers the first active item of the pool; if none is active, GetEffect with isforcibly
        // returns an inactive one or the first item, which is then moved without being activated.
        if (!UtilManager.StringNullCheck(effectName) && Pool.ContainsKey(effectName) == true)
        {
            foreach (PoolItem pool in Pool[effectName])
            {
                if (pool.ActiveObject == true)
                {
                    obj = pool.gameObject;
                    break;
                }
            }
        }
        if (obj == null)
        {
            obj = GetEffect(effectName, true);
        }
        if (obj)
        {                    
            obj.transform.position = position;
        }
    }

    /// <summary>
    /// Returns the first inactive item; with isforcibly set and all items active it returns item 0
    /// anyway, and an empty or missing pool gives null.
    /// </summary>
    public GameObject GetEffect(string effectName, bool isforcibly = false)
    {
        if(UtilManager.StringNullCheck(effectName))
        {
            return null;
        }

        if (Pool.ContainsKey(effectName) == true)
        {
            List<PoolItem> item = Pool[effectName];
            int count = item.Count;
            for (int i = 0; i < count; i++)
            {
                PoolItem pool = item[i];
                if (pool.ActiveObject == false)
                {
                    return pool.gameObject;
                }
            }

            if (isforcibly == true && count > 0)
            {
                return item[0].gameObject;
            }
        }
        return null;
    }

    public void tk2dSortLayer(ref GameObject effect)
    {
        PCBehavior Player = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
        // Nothing changes unless the effect has a tk2dSprite and a player with a weapon sprite
        // exists.
        if (effect && effect.GetComponent<tk2dSprite>() && Player && Player.gameObject && Player.GETWeaponSprite)
        {
            // Order is weapon order plus 1, plus the boss sprite's order or 100; e.g. weapon 5 and
            // boss 20 give 26, and weapon 5 with no boss gives 106.
            int WeaponSort = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            tk2dSprite Sprite = effect.GetComponent<tk2dSprite>();
            GameObject Boss = UnitySingleton<InGamePlayManager>.instance.GETBoss;

            if (Boss != null)
            {
                Sprite.SortingOrder = WeaponSort + Boss.GetComponent<tk2dSprite>().SortingOrder;   
            }
            else
            {
                Sprite.SortingOrder = WeaponSort + 100;
            }
        }
    }

    /// <summary>
    /// Same layering rule as the overload above, applied to a sprite the caller already holds.
    /// </summary>
    public void tk2dSortLayer(tk2dSprite effectSprite)
    {
        PCBehavior Player = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
        if (effectSprite && Player && Player.gameObject && Player.GETWeaponSprite)
        {
            int WeaponSort = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder + 1;
            GameObject Boss = UnitySingleton<InGamePlayManager>.instance.GETBoss;
            
            if (Boss != null)
            {
                effectSprite.SortingOrder = WeaponSort + Boss.GetComponent<tk2dSprite>().SortingOrder;
            }
            else
            {
                effectSprite.SortingOrder = WeaponSort + 100;
            }
        }
    }

    /// <summary>
    /// With isAll set every item of the pool is hidden and marked inactive; otherwise only the
    /// first active item whose position matches key is hidden, and key defaults to the zero vector.
    /// </summary>
    public void HideEffect(string EffectName, bool isAll = true, Vector3 key = new Vector3())
    {
        if (UtilManager.StringNullCheck(EffectName))
        {
            return;
        }

        if (Pool.ContainsKey(EffectName) == true)
        {
            List<PoolItem> item = Pool[EffectName];
            int count = item.Count;
            for (int i = 0; i < count; i++)
            {
                if (isAll)
                {
                    item[i].gameObject.SetActive(false);
                    item[i].ActiveObject = false;
                }
                else
                {
                    PoolItem pool = item[i];
                    // Unity's Vector3 equality is approximate, so tiny float drift still matches,
                    // but any visible move of the effect does not.
                    if (pool.ActiveObject == true && pool.transform.position == key)
                    {
                        pool.gameObject.SetActive(false);
                        item[i].ActiveObject = false;
                        return;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Adds nothing to the base lookup.
    /// </summary>
    public override PoolItem GetBreaksObject(string name)
    {
        return base.GetBreaksObject(name);
    }

    private void Update()
    {
        // Runs every frame; what it checks is left to the base class.
        InActiveObjectCheck();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (transform != null && transform.childCount > 0)
        {
            // Unity defers Destroy to the end of the frame, so childCount and the indices stay
            // stable through this loop; the two parents and the effects under them are all
            // removed.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i) != null)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
        }
    }
}
