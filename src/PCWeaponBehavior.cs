/*
 * Turns each hit by the player's weapon trigger into damage, a hit sound, knockback, slow motion
 * and a hit effect on the struck enemy. Init loads the selected character's skill list, then
 * builds one EffectCommand and registers it with CommandManager under ViewEffect; OnDestroy
 * removes it. OnTriggerEnter2D fills the command's Pos, angle, SoundIndex and isSkill, then calls
 * the enemy's damage method by name while isAttack is true. Excute only acts inside that window.
 * Weapon animation events clear m_ColliderList, so each collider takes one hit per event segment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the parameters of one hit effect. Excute spawns the effect, rotates it, plays the hit
/// sound and, for skill hits, may shake the camera.
/// </summary>
public class EffectCommand : Command {
  public Vector3 Pos;
  public float angle;

  public bool isAttack;

  public int SoundIndex;
  public bool isSkill;
  public List<Vector3> randPosList;
  private PCWeaponBehavior weapon;
  /// <summary>
  /// Size of the pool of random offsets that skill effects are scattered over.
  /// </summary>
  private int randCount = 20;

  /// <summary>
  /// SelectSkill is matched 1-based, so SelectSkill 2 selects m_SkillInfo[1]. If that skill's
  /// DamageEffect does not contain "none", the constructor prebuilds 20 offsets with x in [-1, 1]
  /// and y in [0, 1]. Otherwise randPosList stays null.
  /// </summary>
  public EffectCommand(PCWeaponBehavior _weapon) {
    weapon = _weapon;
    for(int i=0; i< weapon.m_SkillInfo.Count;i++) {
      if(i+1 == Singleton<PlayerAccountManager>.instance.SelectSkill) {
        if(!weapon.m_SkillInfo[i].DamageEffect.Contains("none")) {
          randPosList = new List<Vector3>();
          float xMIN = -1f;
          float xMAX = 1f;
          for(int j=0; j < randCount; j++) {
            randPosList.Add(new Vector3(Random.Range(xMIN, xMAX), Random.Range(0,xMAX), 0));
          }
        }
        break;
      }
    }
    
  }

  public override bool Excute() {
    // isAttack is true only while OnTriggerEnter2D is calling the enemy's damage method, so calls
    // made at any other time do nothing.
    if(weapon == null || isAttack == false) return false;

    // Builds the offset pool here when the constructor skipped it, either because the skill had
    // "none" or because no entry matched SelectSkill.
    if(randPosList == null) {
      randPosList = new List<Vector3>();
      randPosList.Clear();
    }

    if(randPosList.Count <= 0) {
      float xMIN = -1f;
      float xMAX = 1f;
      for(int j=0; j < randCount; j++) {
        randPosList.Add(new Vector3(Random.Range(xMIN, xMAX), Random.Range(0,xMAX), 0));
      }
    }
    // The integer overload of Random.Range excludes its upper bound, so the index drawn is 0 to
    // randCount-2.
    Vector3 randPos = randPosList[Random.Range(0, randCount-1)];
    GameObject Effect = UnitySingleton<EffectManager>
      .instance
      .ShowEffect("PC_ATTACTEFFECT", Pos + (isSkill ? randPos : Vector3.zero));
    // Rotates the effect about the Z axis by angle degrees.
    Effect.transform.localEulerAngles = Vector3.forward * angle;
    weapon.PlaySound(SoundIndex);
    //스킬사용시에 흔들림요구
    for(int i=0; i< weapon.m_SkillInfo.Count;i++) {
      if(i+1 == Singleton<PlayerAccountManager>.instance.SelectSkill) {
        if(isSkill) {
          if(weapon.m_SkillInfo[i].CameraShake) {
            UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll);
          }
        }
        break;
      }
    }
    return true;
  }
}

public class PCWeaponBehavior : MonoBehaviour {

  /// <summary>
  /// Critical damage multiplier. GetAttackDamage truncates the result, so 101 becomes 151.
  /// </summary>
  private const float CHRITICAL_X1_5 = 1.5f;

  public Vector2[] KnockBackValues;
  public Vector2 npcAirKnockBackValue;
  public Vector2 BackKnockBackValue;

  public AudioClip[] HitSound;

  /// <summary>
  /// Shared with the registered command. OnTriggerEnter2D writes its fields before every damage
  /// call.
  /// </summary>
  private EffectCommand effectCommand;

  public float npcDamagedAfterStopTime;
  private tk2dSpriteAnimator mWeaponAnimator;
  /// <summary>
  /// Fetches the animator component lazily and caches it. After SetAnimationEvent(null) the next
  /// read fetches it again.
  /// </summary>
  public tk2dSpriteAnimator GETWeaponAnimator {
    get {
      if(mWeaponAnimator == null) {
        mWeaponAnimator = GetComponent<tk2dSpriteAnimator>();
      }
      return mWeaponAnimator;
    }
  }

  public static readonly string ViewEffect = "PCWeaponBehavior_ViewEffect";

  public float GETNpcDamagedAfterStopTime {
    get {
      return npcDamagedAfterStopTime;
    }
  }

  /// <summary>
  /// Set while a slow motion is being held, which blocks a new TimeControl until ResetSwitch runs.
  /// </summary>
  private bool isSlowSwitch;

  private PCStatInfo m_PcStat;
  protected int m_iEventCount = 0;
  /// <summary>
  /// Colliders already damaged in the current animation event segment.
  /// </summary>
  protected List<Collider2D> m_ColliderList = new List<Collider2D>();
  private BoxCollider2D pcWeaponCollider;

  void Start() {
    Init();
  }

  /// <summary>
  /// Skill info must be loaded before EffectCommand is built, because its constructor reads
  /// m_SkillInfo.
  /// </summary>
  protected virtual void Init() {
    m_SkillInfo.Clear();
    LANVAREX.PlayerCharacterType type = LANVAREX.PlayerCharacterType.None;

    if(UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience) {
      type = Singleton<PlayerAccountManager>.instance.ExperienceSelectChar;
    } else {
      type = Singleton<PlayerAccountManager>.instance.selectChar;
    }
    m_SkillInfo = UnitySingleton<DataManager>.instance.GetSkillInfoList(type);
    m_PcStat = UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo;

    effectCommand = new EffectCommand(this);
    Singleton<CommandManager>.instance.Add(ViewEffect, effectCommand);

    pcWeaponCollider = GetComponent<BoxCollider2D>();
  }

  void OnDestroy() {
    Singleton<CommandManager>.instance.Remove(PCWeaponBehavior.ViewEffect);

  }

  void SetAnimationisNULLEvent() {
    SetAnimationEvent(null);
  }

  /// <summary>
  /// Plain assignment replaces any handlers already on the animator.
  /// </summary>
  void SetAnimationEvent(tk2dSpriteAnimator animator) {
    mWeaponAnimator = animator;
    GETWeaponAnimator.AnimationCompleted = WaeponAnimationCompleted;
    GETWeaponAnimator.AnimationEventTriggered = WaeponAnimationEventTriggered;
  }

  protected virtual void WaeponAnimationEventTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
    // An event frame with eventInt 10 disables the weapon collider, which ends the hit window. Any
    // other event starts a new segment, so enemies already struck can be hit again.
    if(arg2.frames[arg3].eventInt == 10) {
      if(pcWeaponCollider != null)
        pcWeaponCollider.enabled = false;
      return;
    }

    m_iEventCount++;
    m_ColliderList.Clear();
  }

  /// <summary>
  /// When a clip finishes, the event count and the hit list are reset for the next attack.
  /// </summary>
  protected virtual void WaeponAnimationCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
    m_iEventCount = 0;
    m_ColliderList.Clear();
  }

  [HideInInspector]
  public List<LANVAREX.SkillInfo> m_SkillInfo = new List<LANVAREX.SkillInfo>();

  public TransformationGameSpeed[] SpeedControlByAttack;

  public float[] attackAngle;

  void OnTriggerEnter2D(Collider2D other) {
    if(other == null)
      return;

    //예외 처리
    if(other.gameObject.name == "BitBallLaserAttacker" ||
      other.gameObject.name == "BitBallHealer")
      return;

    int layerNumber = other.gameObject.layer;
    // The current clip name decides the damage handler, the sound, knockback and slow-motion
    // index.
    string currentAnimationName = GETWeaponAnimator.CurrentClip.name;
    //NPC root
    if(layerNumber == LANVAREX.LayerNumber.NPCGEffectLayer) {
      if(other.GetComponent<BitBallBehavior>() == null)
        return;

      // Strips the text up to the first underscore, then appends "Damaged". For example,
      // "PC_Attack2" becomes "Attack2Damaged", which gives index 1 and sound 0. Index 2 and above
      // plays sound 1. With no underscore, IndexOf gives -1, so nothing is removed.
      int charCount = currentAnimationName.IndexOf("_") + 1;
      currentAnimationName = currentAnimationName.Remove(0, charCount);
      currentAnimationName = string.Format("{0}Damaged", currentAnimationName);
      int index = GetIndex(currentAnimationName);
      int soundIndex = 0;
      if(index >= 2) {
        soundIndex = 1;
      }
      PlaySound(soundIndex);
    } else if(layerNumber == LANVAREX.LayerNumber.NPCBodyLayer) {
      // The struck body collider's parent carries the EnemyBehavior and receives the damage call.
      Transform parent = other.transform.parent;
      EnemyBehavior enemy = parent.GetComponent<EnemyBehavior>();

      if(enemy == null)
        return;

      //본체 이펙트
      UnitySingleton<TK2DHelper>.instance.AttackLayerSort(other.transform.gameObject, TK2DHelper.SortType.NPC_DAMAGED);
      // True only on the first contact with this collider in the current segment.
      if(ContainDictionary(other, currentAnimationName)) {
        int index = 0;
        int playerAttack = GetAttackDamage(parent);
        bool isSkill = false;
        // Skill hits use index 5 if the clip name contains "1", otherwise 6. All skill hits go to
        // the SkillAttackDamaged handler. Damage is scaled by the selected skill's DamageMultiply
        // and truncated, so 150 × 1.3 gives 195.
        if(currentAnimationName.Contains("Skill")) {
          isSkill = true;
          index = currentAnimationName.Contains("1") ? 5 : 6;
          currentAnimationName = "SkillAttackDamaged";
          for(int i=0; i< m_SkillInfo.Count;i++) {
            if(i+1 == Singleton<PlayerAccountManager>.instance.SelectSkill) {
              playerAttack = (int)(playerAttack*m_SkillInfo[i].DamageMultiply);

              if(!m_SkillInfo[i].DamageEffect.Contains("none")) {
                effectCommand.isSkill = true;
              }
              break;
            }
          }
        } else {
          isSkill = false;
          int charCount = currentAnimationName.IndexOf("_") + 1;
          currentAnimationName = currentAnimationName.Remove(0, charCount);
          currentAnimationName = string.Format("{0}Damaged", currentAnimationName);
          index = GetIndex(currentAnimationName);
          effectCommand.isSkill = false;
        }
        // Indices 3 and 4 (Jump1 and Jump2) map to sounds 1 and 2. For indices 0 to 4 this
        // overrides the sound 2 that a critical set. For skill indices 5 and 6 the earlier
        // SoundIndex is kept.
        switch(index) {
          case 0:
          case 1:
          case 2:
            effectCommand.SoundIndex = index;
            break;
          case 3:
            effectCommand.SoundIndex = 1;
            break;
          case 4:
            effectCommand.SoundIndex = 2;
            break;
        }

        //순수 hit 관련 (parent)
        BossBehavior boss = parent.GetComponent<BossBehavior>();
        // Bosses get no particles or knockback. On DTank and Python bosses, skill hits register at
        // the Head child. If there is no Head child, Pos keeps its previous value.
        if(boss) {
          if(boss is DTankBehavior || boss is PythonBehavior) {
            if(isSkill) {
              boss.HitRegion = "Head";
              Transform head = other.transform.parent.FindChild("Head");
              if(head) {
                effectCommand.Pos = head.position;
              }
            } else {
              boss.HitRegion = other.name;
              effectCommand.Pos = other.transform.position;
            }

          } else {
            boss.HitRegion = other.name;
            effectCommand.Pos = other.transform.position;
          }
        } else {
          UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(enemy.GETSprite, enemy.transform);

          AttackKnockBackEvent(enemy, index);

          effectCommand.Pos = other.transform.position;
        }

        AttackEvent(parent, currentAnimationName, enemy);

        // Uses the configured angle for this index, or a random angle when attackAngle has no
        // entry for it.
        effectCommand.angle = attackAngle.Length <= index ? Random.Range(0f, 360f) : attackAngle[index];


        effectCommand.isAttack = true;
        // The handler name is the derived one, for example "Attack2Damaged" or
        // "SkillAttackDamaged", and the damage is passed as its argument.
        UtilManager.CallFunctionFromTarget(parent.gameObject, currentAnimationName, playerAttack);
        effectCommand.isAttack = false;

        //n초간 슬로우모션을 유지
        if(!isSlowSwitch && !enemy.DieConfirm()) {
          TransformationGameSpeed speed = SpeedControlByAttack[index];
          TimeControl(speed);
        }
      }
    }
  }

  /// <summary>
  /// Base 3 for jump clips, else 0, plus the first digit from 1 to 3 found, minus one. For example,
  /// "Jump2AttackDamaged" gives 3 + 1 = 4, "Attack3Damaged" gives 2, and a name with no digit keeps
  /// the base.
  /// </summary>
  int GetIndex(string animationName) {
    int defaultValue = animationName.Contains("Jump") ? 3 : 0;

    for(int i = 1; i <= 3; i++) {
      if(animationName.Contains(i.ToString())) {
        defaultValue += i - 1;
        break;
      }
    }

    return defaultValue;
  }

  /// <summary>
  /// On a critical, sets sound 2 and makes the target run SetCritical before the damage is
  /// returned.
  /// </summary>
  protected virtual int GetAttackDamage(Transform parent) {
    int attack = m_PcStat.GetAttack;
    if(MathHelper.GetProbability(0, 99, m_PcStat.Critical)) {
      effectCommand.SoundIndex = 2;
      float temp = attack * CHRITICAL_X1_5;
      attack = (int)temp;
      UtilManager.CallFunctionFromTarget(parent.gameObject, "SetCritical");
    }

    return attack;
  }

  /// <summary>
  /// The index must be within HitSound.
  /// </summary>
  public void PlaySound(int index) {
    UnitySingleton<AudioManager>.instance.PlaySound(HitSound[index], false);
  }

  void AttackKnockBackEvent(EnemyBehavior enemy, int index) {
    if(enemy == null || enemy.isNotUseKnockBack || enemy.DieConfirm())
      return;
    // Read before the wall check, so KnockBackValues needs an entry for index even when the wall
    // branch returns.
    Vector2 velocity = KnockBackValues[index];
    //벽에 쳐박았을때
    if(enemy.PositionX < 0.5f) {
      enemy.rigidbody2D.velocity = BackKnockBackValue;
      return;
    }
    if(enemy.isGrounded) {//땅에 있을때
      enemy.rigidbody2D.velocity = velocity;
    } else {//공중에 있을때
      enemy.rigidbody2D.velocity = npcAirKnockBackValue;
    }
  }

  protected virtual void AttackEvent(Transform parent, string animationName, EnemyBehavior enemy) {
    if(enemy is NPCBehavior) {
      if(enemy == null || enemy.isNotUseKnockBack || enemy.DieConfirm())
        return;
    }

    // "3" is tested first. SkillAttackDamaged contains none of these strings, so skill hits
    // trigger no extra event.
    if(animationName.Contains("3")) {
      LastAttackEvent(parent, enemy);
    } else if(animationName.Contains("Jump1")) {
      Jump1AttackEvent(enemy);
    } else if(animationName.Contains("Jump2")) {
      Jump2AttackEvent(parent, animationName);
    }
  }

  protected virtual void LastAttackEvent(Transform parent, EnemyBehavior npc) {
    if(npc != null && npc is NPCBehavior) {
      // An NPC moving upward gets the last-damaged action. Otherwise it gets the normal damaged
      // action.
      if(npc.rigidbody2D.velocity.y > 0) {
        npc.Action(LANVAREX.CharacterAction.ACTION_LASTDAMAGED);
      } else {
        npc.Action(LANVAREX.CharacterAction.ACTION_DAMAGED);
      }
    }
  }

  protected virtual void Jump1AttackEvent(EnemyBehavior npc) {
    // Reports one unit of progress to two quests on a Jump1 hit.
    Singleton<QuestManager>.instance.GlobalQueckCheck(24000001, 1);
    Singleton<QuestManager>.instance.GlobalQueckCheck(24000014, 1);
  }

  protected virtual void Jump2AttackEvent(Transform parent, string AnimationName) {
    // Reports one unit of progress to two other quests on a Jump2 hit.
    Singleton<QuestManager>.instance.GlobalQueckCheck(24000002, 1);
    Singleton<QuestManager>.instance.GlobalQueckCheck(24000015, 1);
  }

  protected virtual bool ContainDictionary(Collider2D parent, string animationName) {
    // Returns true and records the collider on first contact, and returns false on any repeat in
    // the same segment.
    bool ret = m_ColliderList.Contains(parent);

    if(!ret) {
      m_ColliderList.Add(parent);
    }

    return !ret;
  }

  void TimeControl(TransformationGameSpeed speed) {
    isSlowSwitch = true;
    UnitySingleton<CustomTimeManager>.instance.ControlGameSpeed(speed);
    // The delay is holdingTime multiplied by the Time.timeScale read after ControlGameSpeed, so a
    // holdingTime of 1.0 at timeScale 0.5 gives 0.5.
    Invoke("ResetSwitch", speed.holdingTime * Time.timeScale);
  }

  void ResetSwitch() {
    isSlowSwitch = false;
  }
}
