/*
 * Weapon hitbox for a skill monster. When it touches an NPC body collider, it damages the parent
 * enemy once per activation with the equipped skill card's tresure_Value1. It can also show a hit
 * effect and trigger a slow-time event. Initialize runs on Start and adds the effect and time
 * controllers when they are absent, and OnEnable empties the hit list so each activation can
 * strike every enemy again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_MonsterWeapon : MonoBehaviour
{
	public enum EffectSelect
	{
		PUNCH_EFFECT = 0,
		CUT_EFFECT = 1,
		NONE = 2,
	}

	public Skill_MonsterWeapon.EffectSelect selectEffect = Skill_MonsterWeapon.EffectSelect.NONE;

	protected AttackSlowTimeController timeController;

	protected Skill_EffectController effectController;

	protected tk2dSpriteAnimator parentAnimator;

	protected BoxCollider2D weaponBoxCollider;

	protected LANVAREX.TableSkillCard skillCardInfo;

	/// <summary>
	/// Enemy roots already hit during this activation, so repeated overlaps with the same enemy
	/// deal no extra damage.
	/// </summary>
	protected List<GameObject> colliderList = new List<GameObject>();

	public bool isUseStopTimeEvent;

	public TransformationGameSpeed effectHoldSpeed = new TransformationGameSpeed(LANVAREX.GameSpeed.XM2, 0.35f);

	private void OnEnable()
	{
		this.colliderList.Clear();
	}

	private void Start()
	{
		this.Initialize();
	}

	protected virtual void Initialize()
	{
		this.skillCardInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
		this.parentAnimator = base.GetComponentInParent<tk2dSpriteAnimator>();
		this.weaponBoxCollider = base.GetComponent<BoxCollider2D>();
		if (base.gameObject.GetComponent<Skill_EffectController>() == null)
		{
			this.effectController = base.gameObject.AddComponent<Skill_EffectController>();
		}
		if (base.gameObject.GetComponent<AttackSlowTimeController>() == null)
		{
			this.timeController = base.gameObject.AddComponent<AttackSlowTimeController>();
		}
	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
	{
		if (other == null)
		{
			return;
		}
		if (other.gameObject.layer == LANVAREX.LayerNumber.NPCBodyLayer)
		{
			// The body collider sits on a child, while EnemyBehavior lives on its parent, which is
			// also the key stored in colliderList.
			Transform parent = other.transform.parent;
			EnemyBehavior component = parent.GetComponent<EnemyBehavior>();
			if (component == null || component.DieConfirm() || this.colliderList.Contains(parent.gameObject))
			{
				return;
			}
			if (this.effectController != null)
			{
				this.effectController.ShowEffect(this.selectEffect, component.transform.position);
			}
			// Damage is delivered by invoking Attack1Damaged on the enemy object with the card
			// value.
			UtilManager.CallFunctionFromTarget(parent.gameObject, "Attack1Damaged", this.skillCardInfo.tresure_Value1);
			this.colliderList.Add(parent.gameObject);
			if (this.isUseStopTimeEvent && this.timeController != null)
			{
				this.timeController.TimeEvent(component, this.effectHoldSpeed);
			}
		}
	}
}
