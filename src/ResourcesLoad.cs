/*
 * Builds the in-game scene from code. A coroutine creates the manager objects, loads the player
 * character and its weapon, and swaps the weapon's sprite collection to the equipped weapon. It
 * then sets up the cameras and hit effect speeds and finally moves the UI to its next state. Most
 * steps end with GameBackGroundFlowStop and a wait for end of frame, which spreads the work over
 * many frames. The component is a lazily created singleton, and ResourcesLoadAll resets the game
 * state before starting the coroutine.
 */
using UnityEngine;
using System.Collections;

// 리소스 로드 
public sealed class ResourcesLoad : MonoBehaviour
{
    /// <summary>
    /// Created on the first access of instance by making a GameObject that carries this component.
    /// </summary>
    static ResourcesLoad inst;

    public static ResourcesLoad instance
    {
        get
        {
            if (inst == null)
            {
                inst = new GameObject("ResourcesLoad", typeof(ResourcesLoad)).GetComponent<ResourcesLoad>();
            }
            return inst;
        }
    }


    #region  각종 함수

    /// <summary>
    /// 해당 게임오브젝트에 컴포넌트가 존재할 경우 지우고 리셋해준다.
    /// </summary>
    /// <param name='go'> 해당 게임오브젝트 </param>
    /// <param name='addComponentName'> 컴포넌트 이름</param>
    GameObject SetAddComponentResource(GameObject go, string addComponentName)
    {
        // 해당 오브젝트에 컴포넌트가 있나 확인해서 존재할 시 삭제 후 재생성
        if (go.GetComponent(addComponentName))
        {
            // Any existing component of that name is removed, so the object ends up with a newly
            // added one.
            Destroy(go.GetComponent(addComponentName));
        }
        go.AddComponent(addComponentName);
        return go;
    }

    /// <summary>
    /// 프리팹을 로드 한다.
    /// </summary>
    /// <param name='loadResourcePath'> 로드 리소스 </param>
    /// <param name='group'> 붙어서 생겨날 자식 위치  </param>
    GameObject SetPrefabResource(string loadResourcePath, GameObject group = null, Vector3 Pos = default(Vector3))
    {
        // When no position is given, Pos is the zero vector.
        return ResourceManager.instance.LoadPrefap(loadResourcePath, group, Pos);
    }
    #endregion


    /// <summary>
    /// 자원을 로드 한다.
    /// </summary>
    public void ResourcesLoadAll()
    {
        // Both resets run synchronously, before any manager object below is created.
        InGamePlayManager.instance.GameSwitchReset();
        InGamePlayManager.instance.ScoreMoneyReset();

        StartCoroutine(AllResourceLoad());
    }

    /// <summary>
    /// 자원 로드 Coroutine
    /// </summary>
    IEnumerator AllResourceLoad()
    {
        // Each manager gets its own named object. The end-of-frame wait after each block pushes
        // the next creation to a later frame.
        SetAddComponentResource(new GameObject("LockOnEffectInfo"), "LockOnEffectInfo");
        UtilManager.instance.GameBackGroundFlowStop();
        yield return new WaitForEndOfFrame();

        SetAddComponentResource(new GameObject("ITEMGroup"), "ItemManager");
        UtilManager.instance.GameBackGroundFlowStop();
        yield return new WaitForEndOfFrame();

        SetAddComponentResource(new GameObject("NPCGroup"), "MonsterMananger"); // 스테이지 리소스
        // Infinity mode resets its tables and adds InfinityManager but no MapManager, while every
        // other mode adds MapManager. Both paths add EffectManager and a BARRICADEGroup that also
        // gets FlowScroll.
        switch(DataManager.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                {
                    // Both Infinity tables are reset before InfinityManager is created later in
                    // this block.
                    DataManager.instance.BarricadeInfinityTableReset();
                    DataManager.instance.InfinityStageStatTableReset();
                    SetAddComponentResource(new GameObject("EffectManager"), "EffectManager");
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();

                    // SetAddComponentResource returns the object, so FlowScroll is added next to
                    // BarricadeManager on the same object.
                    GameObject barricadeManager = SetAddComponentResource(new GameObject("BARRICADEGroup"), "BarricadeManager");
                    barricadeManager.AddComponent(typeof(FlowScroll));
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();

                    SetAddComponentResource(new GameObject("InfinityManager"), "InfinityManager");
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();
                }
                break;
            default:
                {
                    SetAddComponentResource(new GameObject("MapManager"), "MapManager");
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();

                    SetAddComponentResource(new GameObject("EffectManager"), "EffectManager");
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();

                    GameObject barricadeManager = SetAddComponentResource(new GameObject("BARRICADEGroup"), "BarricadeManager");
                    barricadeManager.AddComponent(typeof(FlowScroll));
                    UtilManager.instance.GameBackGroundFlowStop();
                    yield return new WaitForEndOfFrame();
                }
                break;
        }
        // These are plain group objects; of them, only EFFECTGroup and FLOWGroup get FlowScroll.
        GameObject effectGroup = new GameObject("EFFECTGroup");
        effectGroup.AddComponent(typeof(FlowScroll));
        UtilManager.instance.GameBackGroundFlowStop();
        yield return new WaitForEndOfFrame();

        GameObject flowGroup = new GameObject("FLOWGroup");
        flowGroup.AddComponent(typeof(FlowScroll));
        UtilManager.instance.GameBackGroundFlowStop();
        yield return new WaitForEndOfFrame();

        GameObject eventGroup = new GameObject("EVENTGroup");

        GameObject pcGroup = new GameObject("PCGroup");
        SetAddComponentResource(new GameObject("ParticleManager"), "ParticleManager");
        UtilManager.instance.GameBackGroundFlowStop();
        yield return new WaitForEndOfFrame();

        // Any StageItem006 entry sets the value to 2. Duplicate entries set it again to the same
        // value, and other booster types are left alone here.
        if(InGamePlayManager.instance.GETThumBoosterList != null && InGamePlayManager.instance.GETThumBoosterList.Count > 0)
        {
            for(int i = 0; i < InGamePlayManager.instance.GETThumBoosterList.Count; i++)
            {
                switch(InGamePlayManager.instance.GETThumBoosterList[i])
                {
                    case LANVAREX.ThumBoosterType.StageItem006:
                        {
                            InGamePlayManager.instance.GETThumBoosterSpX2 = 2;
                        }
                        break;
                }
            }
        }

        string pcName = PlayerAccountManager.instance.SelectCharSpriteName; // eg = PC001
        // Replace(char, char) lowercases every occurrence of the third character, not just that
        // one position; for example, PCA01 becomes PCa01. A name shorter than three characters
        // throws here.
        pcName = pcName.Replace(pcName[2], pcName.ToLower()[2]);            // eg = PCo001 , 3번째 글자가 대문자가 나오면 이상해서 직접 바꿈

        var selectedPCName                          = LANVAREX.TK2DResourcesPath.CharacterPCPath + pcName;
        var weaponName                              = EquipItemManager.instance.GetEquipingWeapon().name;
        // Example with pcName PCa01 and weapon Sword: CharacterWeaponPath +
        // PCa01/Weapon/PCa01SwordCollectionData/PCa01SwordCollection.
        var selectedPCChangeWeaponCollectionName    = LANVAREX.TK2DResourcesPath.CharacterWeaponPath + pcName + "/Weapon/" + pcName + weaponName + "CollectionData/" + pcName + weaponName + "Collection";


        // Pc 로딩
        GameObject pc = SetPrefabResource(selectedPCName, Singleton<LANVAREX.Groups>.instance.GETPCGroup, Vector3.right * 0f + Vector3.up * 5f);
        yield return new WaitForEndOfFrame();

        // 플레이어(PC) 전체에 셰이더 입히기
        Shader tk2dBlendVertexShader = Resources.Load("BlendVertexColor", typeof(Shader)) as Shader;
        tk2dSprite pcSpriteComponent = pc.GetComponent<tk2dSprite>();
        // The loop is skipped when the sprite component or its material instance array is missing.
        if (pcSpriteComponent != null && pcSpriteComponent.Collection.materialInsts != null)
        {
            for (int i = 0; i < pcSpriteComponent.Collection.materialInsts.Length; i++)
            {
                pcSpriteComponent.Collection.materialInsts[i].shader = tk2dBlendVertexShader;
            }
        }

        // Called after the shader change, so the sprite is rebuilt with the new materials.
        pcSpriteComponent.ForceBuild();

        // 리소스 메모리 해제
        Resources.UnloadUnusedAssets();

        // Pc 무기 로딩
        GameObject pcWeapon = SetPrefabResource(selectedPCName + "Weapon", pc);
        yield return new WaitForEndOfFrame();

        // Worked example: a weapon collection named PCa01SwordCollection loses any selectedPCName
        // text, then "Collection", then PCa01, which leaves Sword for SubGap to process.
        string erasePcNameFromEquipCollection = pcWeapon.GetComponent<tk2dSprite>().Collection.name.Replace(selectedPCName, string.Empty);
        string eraseCollectionNameFromEquipCollection = erasePcNameFromEquipCollection.Replace("Collection", string.Empty);
        string pcCurrentWeaponName = eraseCollectionNameFromEquipCollection;
        pcCurrentWeaponName = pcCurrentWeaponName.Replace(pcName, string.Empty);
        pcCurrentWeaponName = UtilManager.SubGap(pcCurrentWeaponName);

        // 파일 이름 정리
        var pcChangedWeaponName = EquipItemManager.instance.GetEquipingWeapon().name;
        // The equipped weapon name goes through the same SubGap step as the current one, so both
        // names handed to SwitchSpriteCollection are processed alike.
        pcChangedWeaponName = UtilManager.SubGap(pcChangedWeaponName);

        // Loads the equipped weapon's collection from the path built above; SwitchSpriteCollection
        // then moves the weapon animator from the current weapon name to the equipped one.
        var CollectionData          = ResourceManager.instance.LoadPrefap(selectedPCChangeWeaponCollectionName);
        var changeWeaponData        = CollectionData.GetComponent<tk2dSpriteCollectionData>();
        var weaponAnimator          = TK2DHelper.SwitchSpriteCollection(pcWeapon.GetComponent<tk2dSpriteAnimator>(), changeWeaponData, pcCurrentWeaponName, pcChangedWeaponName);
        
        // 자원 로딩 중 PC Effect 셋팅이 끝나지 않아Load시 연출이 완료되지 않았음 따라서,  미리 셋팅해 놓음
        CreatePCEffectChange(pcChangedWeaponName, selectedPCName);
        yield return new WaitForEndOfFrame();

        if (weaponAnimator)
        {
            // DontRequireReceiver lets the message go unhandled without an error. Which message is
            // sent depends on whether the switch returned an animator.
            pcWeapon.SendMessage("SetAnimationEvent", weaponAnimator, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            pcWeapon.SendMessage("SetAnimationisNULLEvent", weaponAnimator, SendMessageOptions.DontRequireReceiver);
        }

        yield return new WaitForEndOfFrame();

        // 스테이지 전환 연출전에 카메라 설정
        ResourceManager.instance.LoadPrefap(Resources.Load("tk2dCamera"));
        ResourceManager.instance.LoadPrefap(Resources.Load("tk2dCameraParticle"));

        // Hit Effect 최적화 코드
        GameObject hitEffectPCAttackGo = EffectManager.instance.GetEffect("PC_ATTACTEFFECT", true);

        if (hitEffectPCAttackGo != null)
        {
            tk2dSpriteAnimator hitEffectAnimator = hitEffectPCAttackGo.GetComponent<tk2dSpriteAnimator>();
            if (hitEffectAnimator != null)
            {
                tk2dSpriteAnimation hitEffectLibrary = hitEffectAnimator.Library;
                if (hitEffectLibrary != null)
                {
                    tk2dSpriteAnimationClip[] hitEffectClips = hitEffectLibrary.clips;
                    if (hitEffectClips != null)
                    { 
                        // Only the first clip whose name contains Cut (set to 32 fps) or Punch
                        // (set to 35 fps) is changed, because the break ends the search after one
                        // match.
                        for (int i = 0; i < hitEffectClips.Length; i++)
                        {
                            if (hitEffectClips[i].name.Contains("Cut"))
                            {
                                hitEffectClips[i].fps = 32F;
                                break;
                            }
                            else if (hitEffectClips[i].name.Contains("Punch"))
                            {
                                hitEffectClips[i].fps = 35F;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // After two seconds, the player's ground position is stored as its original position and
        // InitActionState is called on the loaded character.
        yield return new WaitForSeconds(2.0f);
        InGamePlayManager.instance.GetPlayer.GETPCOriginalPos = InGamePlayManager.instance.GetPlayer.GroundPosition;

        UtilManager.CallFunctionFromTarget(pc, "InitActionState");

        // The tk2d camera is turned off in every mode and turned back on only in Infinity. Every
        // mode then sends ACTION_NEXT.
        TK2DHelper.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.OFF);

        switch (DataManager.instance.GETGameMode)
        {
            case LANVAREX.GameMode.Infinity:
                {
                    TK2DHelper.instance.TK2DCameraController(LANVAREX.TK2DCameraSwitch.ON);
                    UIStateManager.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
                }
                break;
            case LANVAREX.GameMode.Normal:
                {
                    UIStateManager.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
                }
                break;
            case LANVAREX.GameMode.Experience:
                {
                    UIStateManager.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
                }
                break;
            default:
                {
                    UIStateManager.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT);
                }
                break;
        }

        // Final cleanup after loading: it releases assets that are no longer referenced and forces
        // a garbage collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();//GC 수집
    }

    /// <summary>
    /// Only the kuwan character gets work here: its charge effect's animator is switched to the
    /// equipped weapon's collection, and the other listed types do nothing.
    /// </summary>
    void CreatePCEffectChange(string chageWeaponName, string selectPCName)
    {
        LANVAREX.PlayerCharacterType tempType = LANVAREX.PlayerCharacterType.None;

        // Experience mode reads the separate experience character choice instead of the normal
        // selection.
        if (DataManager.instance.GETGameMode == LANVAREX.GameMode.Experience)
        {
            tempType = PlayerAccountManager.instance.ExperienceSelectChar;
        }
        else
        {
            tempType = PlayerAccountManager.instance.selectChar;
        }

        switch (tempType)
        {
            case LANVAREX.PlayerCharacterType.joun:
                {
                }
                break;
            case LANVAREX.PlayerCharacterType.jangbi:
                {
                }
                break;
            case LANVAREX.PlayerCharacterType.kuwan:
                {
                    #region Kuwan Charge Sprite
                    GameObject chargeEffect = EffectManager.instance.GetEffect("PC_KuwanwooChargeAttack", true);

                    tk2dSpriteAnimator kuwanwoolockAni = chargeEffect.GetComponent<tk2dSpriteAnimator>();
                    TK2DHelper.SwitchSpriteCollection(kuwanwoolockAni, chageWeaponName, selectPCName);
                    #endregion
                }
                break;
            case LANVAREX.PlayerCharacterType.lorrovio:
                {
                }
                break;
        }
    }
}
