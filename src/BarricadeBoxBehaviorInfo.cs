/*
 * A breakable box that either stands or rolls. ShowObject picks the mode from moveSpeed: a
 * standing box gets a huge mass and a solid collider, a rolling one a tiny mass and a trigger
 * collider, each with its own animation. Weapon, skill and effect hits, and bodies named BoxEvent,
 * show a hit effect and call CollisionEvent. CollisionEvent acts once per activation, guarded by
 * isGetItem, which OnEnable resets. It counts quests, disables the collider, plays the crush,
 * drops an item and hides the box when the crush animation ends. A rolling box sends other bodies
 * TakeDamaged, scaled by the player's reduction stat.
 */
using UnityEngine;

public class BarricadeBoxBehaviorInfo : BarricadeBaseInfo
{

  const string horseItemName = "Item_Horse";
  const string stand = "Stand";
  const string rolling = "Rolling";
  const string boxEvent = "BoxEvent";
  const string takeDamaged = "TakeDamaged";
  const string dagger = "Dagger";
  protected const string crush = "Crush";

  public bool ItemDrop = false;
  public bool isHorse;

  /// <summary>
  /// Set by the first CollisionEvent of an activation so that later hits skip the crush and the
  /// item drop.
  /// </summary>
  protected bool isGetItem;

  float BarricadeReceiveDecreaseDamagePercent;
  protected bool isStand = true;
  /// <summary>
  /// A mass ratio of 1e11 between the two modes: a standing box barely yields when pushed, and a
  /// rolling box barely pushes.
  /// </summary>
  float StandMass = 1000000;
  float RollingMass = 0.00001f;
  BarricadeItemController itemController;
  LANVAREX.InGameItemGetProbability itemInfo;
  public float effectShowAngle;

  public bool GETStand { get { return isStand; } }

  void OnEnable()
  {
    isGetItem = false;
  }

  public override void AwakeInit()
  {
    base.AwakeInit();
  }

  public override void Initialize()
  {
    base.Initialize();
    BarricadeReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.BarricadeReceiveDecreaseDamagePercent;
    rigidbody2D.mass = StandMass;
    itemInfo = UnitySingleton<DataManager>.instance.GetItemByDestroyBarricade(gameObject.name);
    itemController = GetComponent<BarricadeItemController>();
    if (itemController == null)
    {
      itemController = gameObject.AddComponent<BarricadeItemController>();
    }
    // The angle for the weapon hit effect, taken from MathHelper.GetProbability with 25 and 65; it
    // is computed once per Initialize and reused for every hit.
    effectShowAngle = MathHelper.GetProbability(25, 65);
  }

  public override void ShowObject()
  {
    base.ShowObject();
    itemInfo = UnitySingleton<DataManager>.instance.GetItemByDestroyBarricade(gameObject.name);

    collider2D.enabled = true;

    // A moveSpeed of 0 means a standing box; any other value means rolling.
    isStand = (moveSpeed == 0);

    rigidbody2D.mass = isStand ? StandMass : RollingMass;


    // A rolling box only detects overlaps and gets no physical collision response.
    collider2D.isTrigger = !isStand;
    
    TK2DHelper.PlayAnimation(gameObject, isStand ? stand : rolling);

    // Clears the previous crush callback, so a reshown box is not hidden by a stale
    // EndCrushAnimation.
    Animator.AnimationCompleted = null;
  }


  protected override void TriggerEnterEventWeapon(GameObject go)
  {
		// The effect is skipped during the player's horse event, but CollisionEvent still runs.
		if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
		{
			GameObject obj = UnitySingleton<EffectManager>.instance.ShowEffect(
			"PC_ATTACTEFFECT",
			transform.position + Vector3.zero,
			1,
			false,
			null);
			obj.transform.localEulerAngles = Vector3.forward * effectShowAngle;
		}
    CollisionEvent();
  }

  protected override void TriggerEnterEventSkill(GameObject go)
  {
		if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
		{
			GameObject obj = UnitySingleton<EffectManager>.instance.ShowEffect(
			"Public_Punch",
			transform.position + Vector3.zero,
			1,
			false,
			null);
			if (go.GetComponent<tk2dSprite>())
			{
				// Draws the effect one sorting order above the object that hit the box.
				obj.GetComponent<tk2dSprite>().SortingOrder = go.GetComponent<tk2dSprite>().SortingOrder + 1;
			}
		}
    CollisionEvent();
  }

  protected override void TriggerEnterEventBody(GameObject go)
  {
    if (go.gameObject.name == boxEvent)
    {
			if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
			{
				GameObject obj = UnitySingleton<EffectManager>.instance.ShowEffect(
				"Public_Punch",
				transform.position + Vector3.zero,
				1,
				false,
				null);
				if (go.GetComponent<tk2dSprite>())
				{
					obj.GetComponent<tk2dSprite>().SortingOrder = go.GetComponent<tk2dSprite>().SortingOrder + 1;
				}
			}
      CollisionEvent();
    }
    else if (!isStand)
    {
      // Only a rolling box damages bodies. m_iDamage 100 times a stat of 0.8 gives 80.
      go.SendMessage(takeDamaged, m_iDamage * BarricadeReceiveDecreaseDamagePercent, SendMessageOptions.DontRequireReceiver);
    }

  }

  protected override void TriggerEnterEventObject(GameObject go)
  {
    base.TriggerEnterEventObject(go);
    ItemBaseStatInfo itemBaseStat = go.GetComponent<ItemBaseStatInfo>();
    if (itemBaseStat != null)
    {
      itemBaseStat.StopPosition();
    }
  }

  protected override void TriggerEnterEventEffect(GameObject go)
  {
    TriggerEffectShowEffect(go);
    // Objects whose name contains "Dagger" are deactivated on impact.
    if (go.name.Contains(dagger))
    {
      go.SetActive(false);
    }
    CollisionEvent();
  }


  protected virtual void TriggerEffectShowEffect(GameObject go)
  {
		if(!UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
		{
			GameObject obj = UnitySingleton<EffectManager>.instance.ShowEffect(
			"Public_Punch",
			transform.position + Vector3.zero,
			1,
			false,
			null);
			if (go.GetComponent<tk2dSprite>())
			{
				obj.GetComponent<tk2dSprite>().SortingOrder = go.GetComponent<tk2dSprite>().SortingOrder + 1;
			}
		}
  }

  protected override void CollisionEvent()
  {
    // The base runs on every hit, before the once-only guard.
    base.CollisionEvent();

    if (isGetItem)
      return;

		Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeCrush_ACM, 1);
    Singleton<QuestManager>.instance.GlobalQueckCheck(QuestManager.QuestKey.item_BarricadeCrush__PMM, 1);

    // Set before the drop, so triggers arriving later in the same activation return early.
    isGetItem = true;

    collider2D.enabled = false;


    UnitySingleton<AudioManager>.instance.PlaySound("BarrelCrash", false, 0.0f);
    TK2DHelper.PlayAnimation(gameObject, crush);
    // The box is hidden only once the crush animation finishes.
    Animator.AnimationCompleted = EndCrushAnimation;
    if (!isHorse)
      UnitySingleton<ItemManager>.instance.GetItemFromBarricade(itemController, itemInfo, gameObject, Position, true);
    else
      UnitySingleton<ItemManager>.instance.GetItem(horseItemName, Position, true);

    ItemDrop = false;
  }

  protected void EndCrushAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
  {
    HideObject(false);
  }
}
