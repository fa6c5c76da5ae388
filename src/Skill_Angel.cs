/*
 * A special-monster skill whose attack is driven by animation events. ShowEffect only trims the
 * name and marks the skill active, and ScaleShowComplete starts the "SkillAttack" clip. That
 * clip's "Attack" event starts a repeating 0.01-second step that swings the object along an arc
 * toward a point right of the player's start position. When the object's x comes within one unit
 * of that point, the step stops, and HideEffect cancels any pending invokes and coroutines.
 */
using UnityEngine;
using LANVAREX;

public class Skill_Angel : Skill_SpecialMonsterBase
{
    public float moveSpeed;
    public float angelAttackMoveSpeed = 10f;
    public float angelCurveHeight = 10f;
    public float angelAttackEndXPos = 12f;
    private Vector3 angelMoveEndPos;
    private float angelAttackStartTime;
    private bool isActivate;
	
	public override void ShowEffect()
	{
		if(isActivate)
        {
            return;
        }
		isActivate = true;
		TableSkillCard skillInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
		if(gameObject.name.Contains(skillInfo.replaceName))
		{
			int nameIndex = gameObject.name.IndexOf(skillInfo.replaceName);
			gameObject.name = gameObject.name.Substring(0, nameIndex);
			gameObject.layer = LayerNumber.NPC_SKILL;
		}
    }

    protected override void ScaleShowComplete()
    {
        base.ScaleShowComplete();

		Animator.AnimationEventTriggered = null;
		Animator.AnimationEventTriggered = EffectTriggered;
		Animator.PlayFromFrame(string.Format("{0}_{1}", gameObject.name, "SkillAttack"), 0);
    }

    private void AngelAttackActionBegin()
    {
        UnitySingleton<AudioManager>.instance.PlaySound("AngelAttack", false, 0f);
        // The target is the player start shifted right by angelAttackEndXPos, so a start of
        // (0,-2,0) with the default of 12 gives (12,-2,0).
        angelMoveEndPos = UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos;
        angelMoveEndPos = angelMoveEndPos + Vector3.right * angelAttackEndXPos;
        angelAttackStartTime = Time.time;
        InvokeRepeating("AngelAttacking", 0.01f, 0.01f);
    }

    void AngelAttacking()
    {
        // The arc's centre is the midpoint between the current position and the target, lowered by
        // angelCurveHeight. Slerp swings the offset from that centre, and because
        // transform.position is read again every step, the centre moves on each tick.
        Vector3 center = (transform.position + angelMoveEndPos) * 0.5f;
        center -= new Vector3(0f, angelCurveHeight, 0f);
        Vector3 riseRelCenter = transform.position - center;
        Vector3 setRelCenter = angelMoveEndPos -center;
        
        // angelAttackMoveSpeed acts as a duration, so a larger value makes the attack slower. With
        // the default of 10, fracComplete reaches 1 after 10 seconds, and Vector3.Slerp clamps it
        // there.
        float fracComplete = (Time.time - angelAttackStartTime) / angelAttackMoveSpeed;
        transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
        transform.position += center;

        // World x is compared against the end point's x, with one unit of slack.
        if(transform.position.x >= angelMoveEndPos.x - 1f)
        {
            CancelInvoke("AngelAttacking");
            AngelAttackActionEnd();
        }
    }

    void AngelAttackActionEnd()
    {
        HideEffect();
    }

    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        if(arg2.frames[arg3].eventInfo == "Attack")
        {
            AngelAttackActionBegin();
        }
    }

    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
    }

    /// <summary>
    /// The empty override means contact with colliders does nothing for this skill.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D other)
    {
    }
    

    public override void HideEffect()
    {
        isActivate = false;
        CancelInvoke("AngelAttackActionBegin");
        CancelInvoke("AngelAttacking");
        StopAllCoroutines();
        base.HideEffect();
    }

    protected override void Update()
    {
        base.Update();
    }
}
