/// <summary>
/// Boss weapon hitbox. In damage-count mode it handles its own hits against NPC bodies; otherwise
/// it defers to the monster weapon base. Each struck enemy is counted in triggerEnterNpcList, so
/// one swing can hit the same enemy up to maxDamageCount times until an owning skill calls
/// TriggerListClear at the start of its next cast. Every frame, Update reads the event value of the
/// driving animator's current frame and turns the weapon collider off on frames marked 10. It uses
/// this object's own animator when isUseChildAnimator is set and the parent's animator otherwise.
/// </summary>
public class Skill_BossWeapon : Skill_MonsterWeapon {

    public bool isUseChildAnimator;
    public bool isUseDamageCountHit;
    public int maxDamageCount;

    private tk2dSpriteAnimator childAnimator;

    /// <summary>
    /// Keyed by the enemy's parent object rather than by the collider that was hit, so hits on
    /// different body-part colliders of one enemy share a single count.
    /// </summary>
    private System.Collections.Generic.Dictionary<UnityEngine.GameObject, int> triggerEnterNpcList = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, int>();

    public void TriggerListClear() {
        if(triggerEnterNpcList != null) {
            triggerEnterNpcList.Clear();
        }
    }

    protected override void Initialize() {
        base.Initialize();
        if(isUseChildAnimator) {
            // Only fetched in child-animator mode, which is also the only mode in which Update
            // reads it.
            childAnimator = GetComponent<tk2dSpriteAnimator>();
        }
    }

    protected override void OnTriggerEnter2D(UnityEngine.Collider2D other) {
        if (isUseDamageCountHit) {
            if (other == null) {
                return;
            }
            int layer = other.gameObject.layer;
            if (layer == LANVAREX.LayerNumber.NPCBodyLayer) {
                UnityEngine.Transform enemyTransform = other.transform.parent;
                EnemyBehavior enemy = enemyTransform.GetComponent<EnemyBehavior>();
                if (enemy == null || enemy.DieConfirm()) {
                    return;
                }
                // A first hit stores 1, and later hits increment it until it reaches
                // maxDamageCount; with maxDamageCount 3 the fourth entry returns early. Because
                // the first hit is added without a check, even a maxDamageCount of 0 still lets
                // one hit through.
                if (triggerEnterNpcList.ContainsKey(enemyTransform.gameObject)) {
                    if (triggerEnterNpcList[enemyTransform.gameObject] >= maxDamageCount) {
                        return;
                    }
                    triggerEnterNpcList[enemyTransform.gameObject]++;
                } else {
                    triggerEnterNpcList.Add(enemyTransform.gameObject, 1);
                }
                if (effectController != null) {
                    effectController.ShowEffect(selectEffect, enemy.transform.position);
                }
                tk2dSprite monstersSprite = enemy.GetComponent<tk2dSprite>();
                if (monstersSprite) {
                    // Draws this weapon one sorting order above the struck monster's sprite.
                    parentAnimator.Sprite.SortingOrder = monstersSprite.SortingOrder + 1;
                }
                BossBehavior boss = enemyTransform.GetComponent<BossBehavior>();
                if (boss) {
                    // The collider's name picks the reaction. Body and Head both play the boss
                    // damage particle, and Head also shows a punch effect and sends
                    // EffectAttackDamaged. Any other name falls back to Attack1Damaged. Every case
                    // passes the skill card's tresure_Value1.
                    boss.HitRegion = other.name;
                    UnityEngine.GameObject bossObject = boss.gameObject;
                    switch (other.name) {
                        case "Body":
                            UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(boss.GETSprite, boss.transform);
                            UtilManager.CallFunctionFromTarget(bossObject, "Attack1Damaged", skillCardInfo.tresure_Value1);
                            break;
                        case "Head":
                            UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(boss.GETSprite, boss.transform);
                            UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", other.transform.position, 1f, false, null, null);
                            UtilManager.CallFunctionFromTarget(bossObject, "EffectAttackDamaged", skillCardInfo.tresure_Value1);
                            break;
                        default:
                            UtilManager.CallFunctionFromTarget(bossObject, "Attack1Damaged", skillCardInfo.tresure_Value1);
                            break;
                    }
                } else {
                    UtilManager.CallFunctionFromTarget(enemyTransform.gameObject, "Attack1Damaged", skillCardInfo.tresure_Value1);
                }
                if (isUseStopTimeEvent) {
                    timeController.TimeEvent(enemy, effectHoldSpeed);
                }
            }
        } else {
            base.OnTriggerEnter2D(other);
        }
    }

    private void Update() {
        if (isUseChildAnimator) {
            if (base.transform != null && base.transform.gameObject.activeSelf && childAnimator != null && childAnimator.CurrentClip != null) {
                // CurrentFrame is shifted down by one and clamped at zero, so frames 0 and 1 both
                // read the first frame's event.
                int index = childAnimator.CurrentFrame - 1;
                if (index <= 0)
                    index = 0;
                // Event value 10 marks frames where the weapon stays off; colliderList is emptied
                // on those frames as well.
                if (childAnimator.CurrentClip.frames[index].eventInt == 10) {
                    weaponBoxCollider.enabled = false;
                    colliderList.Clear();
                } else {
                    weaponBoxCollider.enabled = true;
                }
            }
        } else {
            // Same frame-event gating as above, but driven by the parent's animator and checked
            // only while the parent exists and is active.
            if (base.transform.parent != null && base.transform.parent.gameObject.activeSelf && parentAnimator != null && parentAnimator.CurrentClip != null) {
                int index = parentAnimator.CurrentFrame - 1;
                if (index <= 0) {
                    index = 0;
                }
                if (parentAnimator.CurrentClip.frames[index].eventInt == 10) {
                    weaponBoxCollider.enabled = false;
                    colliderList.Clear();
                } else {
                    weaponBoxCollider.enabled = true;
                }
            }
        }
    }
}
