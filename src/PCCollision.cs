/*
 * Turns hits on the player's body collider into damage to the player. Enemy bodies and weapons
 * deal their stat attack, scaled by a boss or enemy reduction percent that is read from the
 * account at Start. No damage is dealt when the attacker is dying, is a boss in one of the exempt
 * dash or recovery states, or is one of two named objects. Ground effects tagged Poison or
 * Electric show a status effect instead. Damage sent by name to TakeDamaged is passed on
 * unchanged.
 */
using UnityEngine;

using LANVAREX;

public class PCCollision : CharacterCollisionBase
{
	private const string TAKE_DAMAGED = "TakeDamaged";
	private const int ReceiveDecreaseDamageCountMax = 2;
	public int GETReceiveDecreaseDamageCount
	{
		get;
		set;
	}

	private float enemyReceiveDecreaseDamagePercent;
	private float bossReceiveDecreaseDamagePercent;
	private PCBehavior pcBehavior;
	/// <summary>
	/// InGamePlayManager's player is preferred, with a PCBehavior on the parent as the fallback, so
	/// the parent must exist when the manager has no player.
	/// </summary>
	public PCBehavior GETPCBehavior
	{
		get
		{
			if (pcBehavior == null)
			{
				pcBehavior = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
			}

			if (pcBehavior == null)
			{
				pcBehavior = transform.parent.GetComponent<PCBehavior>();
			}

			return pcBehavior;
		}
	}

	private GameObject poisonEffect;

	protected override void Initialize()
	{
		base.Initialize();
		// Both percents are multipliers read once at Start, so later status changes are not picked
		// up.
		bossReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.BossReceiveDecreaseDamagePercent;
		enemyReceiveDecreaseDamagePercent = Singleton<PlayerAccountManager>.instance.GetPlayerAllStatus.EnemyReceiveDecreaseDamagePercent;
	}
	
	// Effects and barricades send their hit by name (TAKE_DAMAGED) to this body collider; it goes on to the player.
	void TakeDamaged(int damage)
	{
		GETPCBehavior.TakeDamagedRwap(damage);
	}
	
	protected override void TriggerEnterEvent(GameObject target)
	{
		base.TriggerEnterEvent(target);
		switch (target.layer)
		{
			case LayerNumber.NPCBodyLayer:
			case LayerNumber.NPCWeaponLayer:
			{
				// These two named objects are skipped before the parent is read.
				if(target.name == "BitBallLaserAttacker" || target.name == "BitBallHealer")
					return;

				// The hit collider is a child and the EnemyBehavior lives on its parent; targets
				// without one are ignored.
				GameObject tempStoreNPCInfo = target.transform.parent.gameObject;
				EnemyBehavior enemy = tempStoreNPCInfo.GetComponent<EnemyBehavior>();
				if (enemy == null) return;
				
				if( enemy.DieConfirm() == true )
				{
					return;
				}
				
				BossBehavior boss = tempStoreNPCInfo.GetComponent<BossBehavior>();
				if (boss)
				{
					string clipName = boss.GETAnimator.CurrentClip.name;
					// A boss that is already dying, or is playing a clip whose name contains Die
					// or Damaged, deals no contact damage.
					if (boss.GETCurrentState == CharacterState.STATE_BOSS_DIE || clipName.Contains("Die") || clipName.Contains("Damaged"))
					{
						return;
					}

					// 충돌 무시
					string bossName = boss.name;
					// The boss object's name must match exactly, so a renamed instance loses this
					// exemption.
					if (bossName == "ZhuRong" || bossName == "JangGack" || bossName == "YuPo")
					{
						if (boss.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_BEGIN ||
						    boss.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_ING ||
						    boss.GETCurrentState == CharacterState.STATE_BOSS_DASHATTACK_END ||
						    boss.GETCurrentState == CharacterState.STATE_BOSS_REVERT ||
						    boss.GETCurrentState == CharacterState.STATE_YUPO_DASH_ATTACK_END_REVERT ||
						    boss.GETCurrentState == CharacterState.STATE_ZHURONG_TIRED)
						{
							return;
						}
					}
					
					UnitySingleton<TK2DHelper>.instance.AttackLayerSort(target.transform.gameObject, TK2DHelper.SortType.PC_DAMAGED);

					if (GETPCBehavior != null)
					{
						// Boss damage always uses the boss percent: an attack of 100 at 0.9 gives
						// 90.
						GETPCBehavior.TakeDamagedRwap(boss.GETStatInfo.GETAttackDamage() * bossReceiveDecreaseDamagePercent);
					}
					else
					{
						UnitySingleton<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(boss.GETStatInfo.GETAttackDamage() * bossReceiveDecreaseDamagePercent);
					}
				}
				else
				{
					// The snowball is hidden on contact only while the player is not already in
					// its damaged state.
					if(enemy.name == "SnowBall")
					{
						if (GETPCBehavior != null)
						{
							if (!GETPCBehavior.isDamagedSwitch)
							{
								UtilManager.CallFunctionFromTarget(enemy.gameObject, "PCBodyCollisionHideSnowBall");
							}
						}
						else
						{
							if (!UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch)
							{
								UtilManager.CallFunctionFromTarget(enemy.gameObject, "PCBodyCollisionHideSnowBall");
							}
						}
					}
					
					float enemyDamage = enemy.GETStatInfo.GetAttack;

					// The enemy reduction applies only while the count is below 2, and nothing
					// here changes the count. For example, an attack of 10 at 0.8 gives 8 when the
					// count is 0 or 1, and 10 from 2 upward.
					if (GETReceiveDecreaseDamageCount < ReceiveDecreaseDamageCountMax)
					{
						enemyDamage *= enemyReceiveDecreaseDamagePercent;
					}
					
					UnitySingleton<TK2DHelper>.instance.AttackLayerSort(target.transform.gameObject, TK2DHelper.SortType.PC_DAMAGED);
					if (GETPCBehavior != null)
					{
						GETPCBehavior.TakeDamagedRwap(enemyDamage);
					}
					else
					{
						UnitySingleton<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(enemyDamage);
					}
				}
			}
				break;
			case LayerNumber.NPCGEffectLayer:
			{
				// Ground effects do nothing during the super attack state.
				if (UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState) return;
				switch (target.tag)
				{
					case "Poison" :
						// Only one poison effect runs at a time: a new one is shown only when the
						// previous one is gone or inactive.
						if (poisonEffect != null && poisonEffect.activeSelf) return;
						poisonEffect = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Poison", UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position);
						poisonEffect.SetActive(true);
						break;
					case "Electric" :
						if (UnitySingleton<ParticleManager>.instance.GETParticle != null)
						{
							// Any current particle is destroyed first so that the electric status
							// replaces it.
							UnitySingleton<ParticleManager>.instance.GETParticle.FastDestroy();
						}
						UnitySingleton<ParticleManager>.instance.ParticleHitShow(ParticlesPath.Status_Electric, transform, false, 10f);
						break;
				}
			}
				break;
		}
	}
}
