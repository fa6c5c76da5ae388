/*
 * Damaging effect that applies the amount set through SetDamage to whatever its trigger collider
 * touches. OnTriggerEnter2D branches on the other collider's layer: an enemy body is damaged,
 * knocked back and may start slow motion once per activation, a boss is damaged by a path chosen
 * from the hit collider's name, the player is damaged only when the PC-damage flag is on, and a
 * barricade is passed to the in-game manager. m_ColliderList records enemies already hit; OnEnable
 * and animation frames tagged 10 clear it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectDamageBase : EffectBase {

	#region Constant

	private const string EFFECT_ATTACK_DAMAGED = "EffectAttackDamaged";
	private const string SUPER_ATTACK_DAMAGED = "SuperAttackDamaged";
	private const string TAKE_DAMAGED = "TakeDamaged";
	private const string BOSS_HEAD = "Head";
	private const string BOSS_BODY = "Body";
	
	#endregion

	#region Public

	public bool isUseTimeEvent;
	public TransformationGameSpeed effectHoldSpeed = new TransformationGameSpeed(
		LANVAREX.GameSpeed.XM1_5, 0.15f);

	public Transform	m_TargetTrans;
	public bool			m_LastFrameMove;
	public Vector2		m_BaseVelocity;

	#endregion

	#region Public - setter/getter、オブジェクト生成時に呼ばれるメソッド

	public bool GETIsHideEffect
	{
		get { return m_isHide; }
		set { m_isHide = value; }
	}

	protected override void AwakeInit()
	{
		base.AwakeInit();

		if(collider2D == null)
		{
			// Guarantees a trigger collider so OnTriggerEnter2D fires. If some other 2D collider
			// type is present, boxCollider2D stays null below, and the animation-trigger
			// switch-off in Update is then skipped.
			gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		}

		m_iDamage = 0;

		if(boxCollider2D == null)
		{
			boxCollider2D = GetComponent<BoxCollider2D>();
		}
	}

	#endregion

	#region Protected

	protected Vector2 m_Velocity = Vector2.zero;

	#endregion

	#region Private

	protected bool	m_isHide			= false;
	List<Transform> m_ColliderList	= new List<Transform>();
	bool		m_isPCDamage		= false;
	int			m_iDamage				= 0;
	bool		isSlowSwitch		= false;

	#endregion

	public AudioClip m_HitSound;

	BoxCollider2D boxCollider2D = null;

	tk2dSpriteAnimationClip animatorClip = null;

	// use animation trigger
	public bool isUseAnimationTrigger = false;
	bool isOnlyOnceInit;

	public override void ShowEffect()
	{
		base.ShowEffect();

		// Clears any follow target left from the previous use of this pooled object, so set
		// m_TargetTrans after calling ShowEffect.
		m_TargetTrans	= null;
	}

	public void SetDamage(int damage,
		bool isPCDamage = true, Vector2 velocity = default(Vector2))
	{
		m_iDamage = damage;
		m_isPCDamage = isPCDamage;
		// A zero or omitted velocity falls back to m_BaseVelocity, so Vector2.zero cannot mean "no
		// knockback" while a base velocity is set.
		m_Velocity = (velocity == default(Vector2)) ? m_BaseVelocity : velocity;
	}

	/// <summary>
	/// Call back
	/// </summary>
	protected void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll == null)
		{
			return;
		}

		if (
			coll.gameObject.name == "BitBallLaserAttacker" ||
			coll.gameObject.name == "BitBallHealer"
		) {
			return;
		}

		int layer = coll.gameObject.layer;
		// Hide runs before the duplicate and death checks, so the effect hides on contact with any
		// enemy body even when no damage follows.
		if(layer == LANVAREX.LayerNumber.NPCBodyLayer)
		{
			// 敵キャラクター attack damage
			// 処理
			Hide();

			// モンスターのabstractのbehaviorベースのオブジェクトを取得する
			Transform targetTransform = coll.transform.parent;

			// 既にヒットしたモンスターは処理しない
			if(targetTransform == null || m_ColliderList.Contains(targetTransform))
			{
				return;
			}

			// モンスターのabstractのbehavior
			EnemyBehavior targetEnemy = targetTransform.GetComponent<EnemyBehavior>();
			if(targetEnemy == null || targetEnemy.DieConfirm())
			{
				return;
			}

			// モンスターのabstractのbehaviorを追加
			m_ColliderList.Add(targetTransform);

			BossBehavior boss = targetTransform.GetComponent<BossBehavior>();

			// 攻撃対象が最終ボス・中ボスの場合
			if(boss)
			{
				// The boss collider's name picks the path. Body calls BodyDamagedAction while the
				// body is flagged as not damageable, and deals normal damage otherwise. Head
				// always deals normal damage. Any other part receives SuperAttackDamaged instead.
				boss.HitRegion = coll.name;

				switch(coll.name)
				{
					case BOSS_BODY:
						if(boss.GETIsNotBodyDamaged)
						{
							if(boss.gameObject.name == "DTank" || boss.gameObject.name == "Python")
							{
								UtilManager.CallFunctionFromTarget(
									boss.gameObject, "BodyDamagedAction");
							}
							else
							{
								UtilManager.CallFunctionFromTarget(
									boss.gameObject, "BodyDamagedAction");

								if(gameObject.name == "Giant")
								{
									UtilManager.CallFunctionFromTarget(
										boss.gameObject, EFFECT_ATTACK_DAMAGED, m_iDamage);
								}
							}
						}
						else
						{
							UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(
								boss.GETSprite, boss.transform);

							UnitySingleton<EffectManager>.instance.ShowEffect(
								"Public_Punch",
								coll.transform.position,
								1f,
								false,
								null,null);

							UtilManager.CallFunctionFromTarget(
								boss.gameObject,EFFECT_ATTACK_DAMAGED, m_iDamage);
						}
					break;
					case BOSS_HEAD:
						UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(
							boss.GETSprite, boss.transform);

						UnitySingleton<EffectManager>.instance.ShowEffect(
							"Public_Punch",
							coll.transform.position,
							1f,
							false,
							null,null);

						UtilManager.CallFunctionFromTarget(
							boss.gameObject,EFFECT_ATTACK_DAMAGED, m_iDamage);
					break;
					default:
						UtilManager.CallFunctionFromTarget(
							boss.gameObject, SUPER_ATTACK_DAMAGED, m_iDamage);
					break;
				}

				BossEffectHitSound();
			}
			// 攻撃対象がエネミーの場合
			// エフェクト
			else
			{
				UnitySingleton<EffectManager>.instance.ShowEffect(
					"Public_Punch",
					coll.transform.position,
					1f,
					false,
					null,null);

				// 敵キャラクターモンスターの処理
				NPCBehavior npcBehavior = targetEnemy as NPCBehavior;

				if(npcBehavior != null && !npcBehavior.isAssassin)
				{
					// 攻撃したモンスターをふっ飛ばす
					targetEnemy.rigidbody2D.velocity = m_Velocity;
				}

				// 攻撃によってモンスターが特殊な挙動をとる場合その処理
				DamageBeforeProcess(targetTransform);

				// モンスターのサウンド再生
				UnitySingleton<AudioManager>.instance.PlaySound(m_HitSound, false);
				// モンスターキャラクタのダメージ用関数処理
				UtilManager.CallFunctionFromTarget(
					targetEnemy.gameObject, EFFECT_ATTACK_DAMAGED, m_iDamage);

				// ヒットエフェクト出す
				UnitySingleton<ParticleManager>.instance.ParticleDamageEvent(
					targetEnemy.GETSprite,
					targetEnemy.transform
				);
			}

			// スローモーション
			TimeEvent(targetEnemy);
		}
		else if(
			layer == LANVAREX.LayerNumber.PCBodyLayer
			&& m_isPCDamage
		) {
			// プレイヤーキャラクターのダメージ
			Hide();
			UnitySingleton<AudioManager>.instance.PlaySound(m_HitSound, false);
			// The player object receives TakeDamaged directly; no hit list applies here, so each
			// new trigger entry damages again.
			UtilManager.CallFunctionFromTarget(
				coll.gameObject, TAKE_DAMAGED, m_iDamage);
		}
		// バリケードダメージ
		else if(layer == LANVAREX.LayerNumber.BARRICADELayer)
		{
			// Barricade hits carry no damage amount here; the manager resolves them from this
			// effect's transform and the barricade's transform.
			UnitySingleton<InGamePlayManager>.instance.BarricadeNameCheck(
				transform, coll.transform);
		}
	}

	/// <summary>
	/// Slow motion starts only if it is enabled, none is already running, and the enemy is not
	/// confirmed dead at this point.
	/// </summary>
	private void TimeEvent(EnemyBehavior enemy)
	{
		if(!isSlowSwitch && !enemy.DieConfirm())
		{
			if(isUseTimeEvent)
		    {
				TimeControl(effectHoldSpeed);
		    }
		}
	}

	protected virtual void BossEffectHitSound()
	{
		// Boss hits play the hit sound only for effects on the PCG effect layer.
		if(m_HitSound != null &&
			gameObject.layer == LANVAREX.LayerNumber.PCGEffectLayer)
		{
			UnitySingleton<AudioManager>.instance.PlaySound(m_HitSound, false);
		}
	}

	protected tk2dSpriteAnimationClip GETAnimatorClip
	{
		get
		{
			animatorClip = Animator.CurrentClip;
			return animatorClip;
		}
	}

	protected override void Update()
	{
		if(m_LastFrameMove &&
			Animator.Playing &&
			UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
		{
			// Drift moves right at the flow speed, in units per second, while the animation plays
			// and the game state is running.
			Position += LANVAREX.FlowSpeed.flowTranslateSpeed
				* Vector3.right * Time.deltaTime;
		}

		if(m_TargetTrans)
		{
			Position = m_TargetTrans.position;
		}

		if(gameObject != null && gameObject.activeSelf)
		{
			if(isUseAnimationTrigger)
			{
				// A frame whose eventInt is 10 clears the hit list and disables the collider,
				// which ends the damage window.
				if(GETAnimatorClip.frames[Animator.CurrentFrame].eventInt == 10)
				{
					if(boxCollider2D != null)
					{
						m_ColliderList.Clear();
						boxCollider2D.enabled = false;
					}
				}
				else if(GETAnimatorClip.frames[Animator.CurrentFrame].eventInt ==1 && !isOnlyOnceInit)
				{
					// A frame with eventInt 1 cuts the damage to 80 percent, truncated, once per
					// activation: 25 becomes 20 and 7 becomes (int)5.6 = 5.
					isOnlyOnceInit = true;

					float sound_damage = m_iDamage;
					float final_sound_damage = sound_damage * 0.8f;
					m_iDamage = (int)final_sound_damage;
				}
			}
		}
	}

	/// <summary>
	/// 攻撃によって対象キャラクターが挙動を起こす場合、その前に実行される処理
	/// </summary>
	/// <param name="target">対象キャラクター</param>
	protected virtual void DamageBeforeProcess(Transform target)
	{}

	void OnEnable()
	{
		// Resets per-activation state so that a reused pooled effect can hit the same enemies
		// again and reapply the damage cut.
		m_ColliderList.Clear();

		isOnlyOnceInit = false;
	}

	public virtual void Hide()
	{
		// Acts only when GETIsHideEffect is set, and deactivates the object directly instead of
		// going through HideEffect.
		if(m_isHide)
		{
			gameObject.SetActive(false);
		}
	}

	// スローモーション
	private void TimeControl(TransformationGameSpeed speed)
	{
		isSlowSwitch = true;
		UnitySingleton<CustomTimeManager>.instance.
			ControlGameSpeed(speed);
		// Invoke counts scaled time. With a steady timeScale, a delay of holdingTime × timeScale
		// lasts about holdingTime real seconds; for example, 0.15 × 1.5 gives 0.225 scaled
		// seconds.
		this.Invoke("ResetSwitch", speed.holdingTime * Time.timeScale);
	}

	private void ResetSwitch()
	{
		isSlowSwitch = false;
	}
}
