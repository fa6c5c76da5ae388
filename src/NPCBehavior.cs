/*
 * Runs one pooled enemy from spawn to cleanup: it walks left toward the player, attacks by
 * distance, reacts to hits, dies, and hides itself back into the pool. Boolean flags (snowball,
 * bomb man, angel, assassin, destroyer, archer, summon, disappear-if-attacked) pick branches
 * inside the shared methods, so one class covers every variant. InitFsm registers the states, and
 * FirstSetting resets per-spawn state and runs each variant's init. Each frame RunTimeEvent
 * measures the player distance, moves, and recovers from hits. Death runs DieEventStart, then
 * DieEventComplete, DieEvent, PlayDieAction, DieComplete, DieAlphaEvent and finally
 * DieAfterNpcClear. Much of the timing uses Invoke, CancelInvoke and StartCoroutine with method
 * names as strings, so renaming a method breaks those calls silently.
 */
using LANVAREX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCBehavior : EnemyBehavior
{
	/// <summary>
	/// Snowball variant. SnowBallInit sets its health to 3 or 5, each hit shrinks it, a looping
	/// rolling sound plays while it lives, and on death it hides into the pool instead of playing a
	/// die animation.
	/// </summary>
	public bool isSnowBall;

	/// <summary>
	/// Read only inside SnowBallInit when isSnowBall is also set: it doubles the scale and sets
	/// health to 5.
	/// </summary>
	public bool isBigSnowBall;

	/// <summary>
	/// Y that a dead angel must fall to, with gravity restored, before AngelDieAfterMoveDown clears
	/// it.
	/// </summary>
	private const float ANGEL_DIE_LOWER_LINE = -3f;

	/// <summary>
	/// Turns on the countdown child and CounterTimer setup in BomberManInit; TakeDamaged and
	/// DamagedAfterBounce also re-arm the attack latch for this variant.
	/// </summary>
	public bool isBombMan;

	/// <summary>
	/// Copied into BombTimer.setDistance each time a bomb man spawns.
	/// </summary>
	public float bombManBombCountDistance;

	/// <summary>
	/// Copied into BombTimer.counterTime each time a bomb man spawns.
	/// </summary>
	public float bombManTimer;

	public float bombManJumpHeight = 10f;

	/// <summary>
	/// Cached CounterTimer from the children. DieEventStart triggers the explosion whenever one is
	/// found, whatever isBombMan is set to.
	/// </summary>
	private CounterTimer m_CounterTimer;

	/// <summary>
	/// Scale passed to the explosion damage effect in BombManBombEvent.
	/// </summary>
	public float m_BombScale = 1.3f;

	/// <summary>
	/// Cached "Public_Count" child that the bomb man shows while alive and hides when it explodes
	/// or times out.
	/// </summary>
	private GameObject mChildCount;

	/// <summary>
	/// Angel variant. It flies left with zero gravity to angelXPos, hovers, then swoops along an
	/// arc toward the player start point and deactivates itself.
	/// </summary>
	public bool isAngel;

	/// <summary>
	/// AngelSetTargetPos waits until the angel's X is at or left of this value, then switches it to
	/// hovering.
	/// </summary>
	public float angelXPos = 5.5f;

	/// <summary>
	/// Seconds the angel hovers in idle before AngelAttackActionBegin starts the swoop.
	/// </summary>
	public float angelFlightDuration = 2f;

	/// <summary>
	/// Works as the swoop duration in seconds, not as a speed. AngelAttacking divides elapsed time
	/// by it, so with 10 the slerp parameter reaches 1 after 10 seconds, and a larger value gives a
	/// slower swoop.
	/// </summary>
	public float angelAttackMoveSpeed = 10f;

	/// <summary>
	/// How far below the midpoint of the current and end positions the swoop's arc centre is
	/// placed. A larger value gives a flatter, wider arc.
	/// </summary>
	public float angelCurveHeight = 10f;

	/// <summary>
	/// The swoop ends this far left of the player start X. For example, a start X of 0 and the
	/// default 3 give an end X of -3.
	/// </summary>
	public float angelAttackEndXPos = 3f;

	private Vector3 angelMoveEndPos;

	private float angelAttackStartTime;

	/// <summary>
	/// True while the angel flies in. RunTimeEvent moves the angel only while this is set, and
	/// AngelSetTargetPos clears it on arrival.
	/// </summary>
	private bool isAngelMoveState = true;

	/// <summary>
	/// Assassin variant. It is kinematic with zero gravity and loops through show, hide-move,
	/// reappear and attack dash using TweenPosition. RunTimeEvent returns early for it, so none of
	/// the distance or move logic applies.
	/// </summary>
	public bool isAssassin;

	/// <summary>
	/// X where the assassin appears for its show phase. The hide tween runs from here to
	/// assasinStartPos minus assasinStopPos.
	/// </summary>
	public float assasinStartPos;

	/// <summary>
	/// Distance subtracted from assasinStartPos to get the hide tween's end X. For example, start 8
	/// and stop 3 tween to X 5.
	/// </summary>
	public float assasinStopPos;

	/// <summary>
	/// Used as the tween duration in seconds for the hide move, so a larger value is slower.
	/// </summary>
	public float assasinMoveSpeed;

	/// <summary>
	/// X where the assassin reappears for its attack. The dash tweens from here to this value minus
	/// assasinAttackStopPos.
	/// </summary>
	public float assasinAttackStartPos;

	public float assasinAttackStopPos;

	/// <summary>
	/// Tween duration in seconds for the attack dash.
	/// </summary>
	public float assasinAttackMoveSpeed;

	/// <summary>
	/// Delay between finishing the hide move and reappearing to attack.
	/// </summary>
	public float assasinEndHideAfterWaitTime;

	/// <summary>
	/// Delay between finishing an attack dash and starting the next show cycle.
	/// </summary>
	public float assasinAttackAfterWaitTime;

	/// <summary>
	/// Number of attack dashes before the assassin returns itself to the pool. It is compared with
	/// == after each increment, so 3 ends the cycle after the third dash.
	/// </summary>
	public int assasinShowCount = 3;

	/// <summary>
	/// Chooses the branch in AssasinBeginShow: attack when true, show-from-hide when false.
	/// </summary>
	private bool isAssasinAttack;

	/// <summary>
	/// Target state for the body collider. AssasinColliderState applies it as both enabled and
	/// isTrigger.
	/// </summary>
	private bool isAssasinColliderState;

	private int assasinCurrentCount;

	/// <summary>
	/// Attack1 frame saved when a hit interrupts the assassin, so AssasinDamagedAfterAction can
	/// resume from there.
	/// </summary>
	private int assasinCurrentFrame;

	/// <summary>
	/// Set once the hit reaction has resumed the attack. TakeDamaged ignores further hit reactions
	/// until AssasinEndMoveEventFromAttack clears it.
	/// </summary>
	private bool isDamageMotionSkip;

	private float assasinActionStartPos;

	/// <summary>
	/// Dodge variant. PlayAttack1DamageAction may teleport it to fAppearPos into a jump attack, and
	/// DisappearisNotDamage ignores non-jump hits while it is in that state.
	/// </summary>
	public bool DisappearIfAttacked;

	/// <summary>
	/// While true, RunTimeEvent drifts the NPC left and down every frame. Jump1AttackTriggerEvent
	/// sets it, and resets clear it.
	/// </summary>
	private bool isAfterDisappear;

	/// <summary>
	/// World position the dodge teleports to.
	/// </summary>
	private Vector3 fAppearPos = new Vector3(2f, 5f);

	/// <summary>
	/// Destroyer variant. It uses a melee attack within AttackDistance and a ranged arrow attack up
	/// to longAttackDistance.
	/// </summary>
	public bool isDestroyer;

	/// <summary>
	/// Speed passed to the knock-back call that launches each arrow to the left.
	/// </summary>
	public float arrowSpeed = 50f;

	public float longAttackDistance;

	/// <summary>
	/// Vertical offset added to the weapon's Y when an arrow spawns.
	/// </summary>
	public float bulletsYFixedHeight = 0.2f;

	/// <summary>
	/// Archer variant. Attack hooks the animation callbacks that fire arrows, and the archer keeps
	/// moving while airborne.
	/// </summary>
	public bool isArcher;

	/// <summary>
	/// When true, DieComplete skips the blink fade and clears the NPC at once.
	/// </summary>
	public bool isNotAlphaEvent;

	/// <summary>
	/// When true, NPCAttackDistance returns before any attack.
	/// </summary>
	public bool isNotAttack;

	/// <summary>
	/// Summon variant. It runs away facing flipped, adds no rush combo on hit and does not attack;
	/// a summoned snowball spawns at scale 2 with health 5.
	/// </summary>
	public bool isSummonEvent;

	/// <summary>
	/// LateInit creates a disabled TweenPosition when this is set.
	/// </summary>
	public bool isTweenPositionUse;

	/// <summary>
	/// FirstSetting sets this to true on every spawn. When it is true, coins drop 0.5 s after
	/// death, except for angels.
	/// </summary>
	public bool isInstantCoin;

	/// <summary>
	/// Gates walking, attack checks and running. Hits clear it, and resets or recovery set it
	/// again.
	/// </summary>
	private bool isMove = true;

	private TweenPosition tweenComponent;

	/// <summary>
	/// Player cached in LateInit and used for distance checks and the dead-player handling.
	/// </summary>
	private PCBehavior PlayerCharacter;

	/// <summary>
	/// Latch so the melee attack or dodge fires once per approach. It is cleared on spawn and, for
	/// bomb men, on hits and bounces.
	/// </summary>
	private bool isDistanceEventSwitch;

	/// <summary>
	/// Set by the last-damage reaction. The next index-0 hit then makes AttackDamagedProcess start
	/// a bounce.
	/// </summary>
	private bool isDamagedLast;

	/// <summary>
	/// While set, DamagedAfterFastDown pulls the airborne NPC toward the pivot point.
	/// </summary>
	private bool isBouncyStart;

	/// <summary>
	/// Copied into MoveSpeed by FirstSetting on every spawn.
	/// </summary>
	public float BaseMoveSpeed = 4.5f;

	/// <summary>
	/// Horizontal distance to the player at or below which the melee attack starts.
	/// </summary>
	public float AttackDistance = 1f;

	/// <summary>
	/// Maximum step per frame that Vector3.MoveTowards takes in DamagedAfterFastDown.
	/// </summary>
	public float flowDownSpeed = 0.25f;

	/// <summary>
	/// X target of the post-hit glide. The glide stops once the NPC's X reaches or passes it.
	/// </summary>
	public float baseLastDamagedTransPivot = 5f;

	/// <summary>
	/// Used as both knock-back values for the diagonal bounce in DamagedAfterBounce.
	/// </summary>
	public float damagedAfterBounceValue = 5f;

	/// <summary>
	/// Height that picks the death launch. At or above it the NPC gets DownVelocity, below it
	/// DieVelocity.
	/// </summary>
	public float ChangeDieVelocityPosY = 3f;

	/// <summary>
	/// Set by either jump-damage reaction. RunTimeEvent starts the bounce only when this and
	/// isJump2Attack3 are both set.
	/// </summary>
	private bool isJump2AttackHit;

	private bool isJump2Attack3;

	/// <summary>
	/// Death velocity used when the NPC dies high up: right and downward.
	/// </summary>
	public Vector2 DownVelocity = new Vector2(9f, -9f);

	/// <summary>
	/// Death velocity used at lower heights and for assassins: right and upward.
	/// </summary>
	public Vector2 DieVelocity = new Vector2(9f, 9f);

	/// <summary>
	/// Walking speed in units per second used by Move and by the dead-player scroll.
	/// </summary>
	private float MoveSpeed;

	/// <summary>
	/// In Guerrilla mode only, hits add to the rush combo only when this is true.
	/// </summary>
	public bool isUseComboCount = true;

	private NPCItemController itemController;

	private ObjectShakeBase objectShakeBase;

	private PoolItem mPoolItem;

	private NPCStatInfo m_npcStatInfo;

	/// <summary>
	/// Lazily finds the CounterTimer. If none exists, the lookup repeats on each access and returns
	/// null.
	/// </summary>
	private CounterTimer BombTimer
	{
		get
		{
			if (m_CounterTimer == null)
			{
				m_CounterTimer = GetComponentInChildren<CounterTimer>();
			}
			return m_CounterTimer;
		}
	}

	private GameObject GETChildCount
	{
		get
		{
			// Finds the "Public_Count" child once and caches it. Prefabs need that direct child,
			// because the lookup dereferences the FindChild result.
			if (mChildCount == null && transform.FindChild("Public_Count").gameObject)
			{
				mChildCount = transform.FindChild("Public_Count").gameObject;
			}
			return mChildCount;
		}
	}

	private float GETAssasinActionStartPos
	{
		get
		{
			return assasinActionStartPos;
		}
		set
		{
			assasinActionStartPos = value;
		}
	}

	public ObjectShakeBase GETObjectShakeBase
	{
		get
		{
			if (objectShakeBase == null)
			{
				objectShakeBase = GetComponent<ObjectShakeBase>();
			}
			return objectShakeBase;
		}
	}

	/// <summary>
	/// Lazily fetches the PoolItem. The setter lets callers replace the cached value.
	/// </summary>
	protected PoolItem poolitem
	{
		get
		{
			if (mPoolItem == null)
			{
				mPoolItem = GetComponent<PoolItem>();
			}
			return mPoolItem;
		}
		set
		{
			mPoolItem = value;
		}
	}

	public NPCStatInfo GETStatInfo
	{
		get
		{
			if (m_npcStatInfo == null)
			{
				m_npcStatInfo = GetComponent<NPCStatInfo>();
			}
			return m_npcStatInfo;
		}
	}

	/// <summary>
	/// Shortcut to the Rigidbody2D kinematic flag. Hit, jump and assassin logic use it to switch
	/// physics off and on.
	/// </summary>
	private bool isKinematic
	{
		get
		{
			return base.rigidbody2D.isKinematic;
		}
		set
		{
			base.rigidbody2D.isKinematic = value;
		}
	}

	/// <summary>
	/// The rolling sound is started with looping on, so it has to be stopped when the snowball
	/// object is disabled, for example when it is hidden into the pool.
	/// </summary>
	private void OnDisable()
	{
		if (isSnowBall)
		{
			AudioManager instance = UnitySingleton<AudioManager>.instance;
			if (instance != null && instance.IsPlaying("SnowBallRollling"))
			{
				instance.StopSound("SnowBallRollling");
			}
		}
	}

	/// <summary>
	/// Caches the player after base initialisation. Snowballs turn off the damage display, and
	/// tween users get a disabled TweenPosition ready for TweenEventBegin.
	/// </summary>
	protected override void LateInit()
	{
		base.LateInit();
		PlayerCharacter = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
		if (isSnowBall)
		{
			isDamagedDisplay = false;
		}
		if (isTweenPositionUse)
		{
			if (tweenComponent == null)
			{
				tweenComponent = gameObject.AddComponent<TweenPosition>();
			}
			tweenComponent.enabled = false;
		}
	}

	/// <summary>
	/// Stores the spawn position as the ground reference that DamagedAfterFastDown targets in Y. An
	/// assassin also goes kinematic here and starts its first show.
	/// </summary>
	protected override void isGroundInit()
	{
		m_GroundPos = transform.position;
		if (isAssassin)
		{
			isKinematic = true;
			GETAssasinActionStartPos = assasinStartPos;
			AssasinBeginShow();
		}
	}

	/// <summary>
	/// Adds one FSM state component per state. Each damaged state uses VoiceList[0] and the
	/// die-before state uses VoiceList[1], so VoiceList needs at least two entries.
	/// </summary>
	protected override void InitFsm()
	{
		base.InitFsm();
		FSM.AddState(CharacterState.STATE_RUN, RootCharacterState(gameObject.AddComponent<NPC_RunState>(), null, null));
		FSM.AddState(CharacterState.STATE_DAMAGED, RootCharacterState(gameObject.AddComponent<NPC_DamagedState>(), null, VoiceList[0]));
		FSM.AddState(CharacterState.STATE_DAMAGED_B, RootCharacterState(gameObject.AddComponent<NPC_DamagedNotUseShadowState>(), null, VoiceList[0]));
		FSM.AddState(CharacterState.STATE_LASTDAMAGED, RootCharacterState(gameObject.AddComponent<NPC_LastDamagedState>(), null, null));
		FSM.AddState(CharacterState.STATE_DIEBEFORE, RootCharacterState(gameObject.AddComponent<NPC_DieBeforeState>(), null, VoiceList[1]));
		FSM.AddState(CharacterState.STATE_DIE, RootCharacterState(gameObject.AddComponent<NPC_DieState>(), null, null));
		FSM.AddState(CharacterState.STATE_ACTIVEFALSE, RootCharacterState(gameObject.AddComponent<NPC_ActiveFalseState>(), null, null));
		FSM.AddState(CharacterState.STATE_JUMP1ATTACK, RootCharacterState(gameObject.AddComponent<NPC_Jump1AttackState>(), null, null));
		FSM.AddState(CharacterState.STATE_RUNAWAY, RootCharacterState(gameObject.AddComponent<NPC_RunAwayState>(), null, null));
		FSM.AddState(CharacterState.STATE_ATTACK1, RootCharacterState(gameObject.AddComponent<NPC_Attack1State>(), null, null));
		FSM.AddState(CharacterState.STATE_ATTACK2, RootCharacterState(gameObject.AddComponent<NPC_Attack2State>(), null, null));
		FSM.AddState(CharacterState.STATE_SHOW_FROM_HIDE, RootCharacterState(gameObject.AddComponent<NPC_ShowState>(), null, null));
		FSM.AddState(CharacterState.STATE_HIDE_FROM_SHOW, RootCharacterState(gameObject.AddComponent<NPC_HideState>(), null, null));
		FSM.AddState(CharacterState.STATE_IDLE, RootCharacterState(gameObject.AddComponent<NPC_IdleState>(), null, null));
		// The state and action lists are filled in the same order, one entry each, and
		// RegisterState receives them as arrays.
		playerStates.Add(CharacterState.STATE_RUN);
		playerStates.Add(CharacterState.STATE_DAMAGED);
		playerStates.Add(CharacterState.STATE_DAMAGED_B);
		playerStates.Add(CharacterState.STATE_LASTDAMAGED);
		playerStates.Add(CharacterState.STATE_DIEBEFORE);
		playerStates.Add(CharacterState.STATE_DIE);
		playerStates.Add(CharacterState.STATE_ACTIVEFALSE);
		playerStates.Add(CharacterState.STATE_JUMP1ATTACK);
		playerStates.Add(CharacterState.STATE_RUNAWAY);
		playerStates.Add(CharacterState.STATE_ATTACK1);
		playerStates.Add(CharacterState.STATE_ATTACK2);
		playerStates.Add(CharacterState.STATE_SHOW_FROM_HIDE);
		playerStates.Add(CharacterState.STATE_HIDE_FROM_SHOW);
		playerStates.Add(CharacterState.STATE_IDLE);
		playerActions.Add(CharacterAction.ACTION_RUN);
		playerActions.Add(CharacterAction.ACTION_DAMAGED);
		playerActions.Add(CharacterAction.ACTION_DAMAGED_B);
		playerActions.Add(CharacterAction.ACTION_LASTDAMAGED);
		playerActions.Add(CharacterAction.ACTION_DIEBEFORE);
		playerActions.Add(CharacterAction.ACTION_DIE);
		playerActions.Add(CharacterAction.ACTION_ACTIVEFALSE);
		playerActions.Add(CharacterAction.ACTION_JUMP1ATTACK);
		playerActions.Add(CharacterAction.ACTION_RUNAWAY);
		playerActions.Add(CharacterAction.ACTION_ATTACK1);
		playerActions.Add(CharacterAction.ACTION_ATTACK2);
		playerActions.Add(CharacterAction.ACTION_SHOW_FROM_HIDE);
		playerActions.Add(CharacterAction.ACTION_HIDE_FROM_SHOW);
		playerActions.Add(CharacterAction.ACTION_IDLE);
		RegisterState(playerStates.ToArray(), playerActions.ToArray());
		// Summoned NPCs other than snowballs start in the run-away state.
		if (isSummonEvent && !isSnowBall)
		{
			FSM.Enable(CharacterState.STATE_RUNAWAY);
		}
	}

	/// <summary>
	/// Resets a pooled NPC for a new spawn. StopAllCoroutines ends leftover death or angel
	/// coroutines. ResetDamagedSwitch runs before PlayRunAction so that isMove is true and the run
	/// animation plays. Base health is set before the variant inits, because SnowBallInit then
	/// overwrites it.
	/// </summary>
	public void FirstSetting()
	{
		itemController = GetComponent<NPCItemController>();
		if (itemController == null)
		{
			itemController = gameObject.AddComponent<NPCItemController>();
		}
		isInstantCoin = true;
		StopAllCoroutines();
		transform.localEulerAngles = Vector3.zero;
		ResetDamagedSwitch();
		MoveSpeed = BaseMoveSpeed;
		isDistanceEventSwitch = false;
		isLiving = true;
		GETStatInfo.SetBaseHealth();
		GETColor = Color.white;
		PlayRunAction();
		if ((bool)BodyCollision)
		{
			BodyCollision.enabled = true;
		}
		BomberManInit();
		SnowBallInit();
		AssasinInit();
		AngelInit();
	}

	/// <summary>
	/// Tweens only X, keeping the current Y for both ends. When the tween finishes, it calls the
	/// method named in callWhenFinishedName on this object.
	/// </summary>
	private void TweenEventBegin(float startPosX, float endPosX, float duration, string callWhenFinishedName)
	{
		tweenComponent.from = (Vector3.right * startPosX) + (Vector3.up * base.transform.position.y);
		tweenComponent.to = (Vector3.right * endPosX) + (Vector3.up * base.transform.position.y);
		tweenComponent.duration = duration;
		tweenComponent.eventReceiver = gameObject;
		tweenComponent.callWhenFinished = callWhenFinishedName;
		NGUIHelper.SetTweenPosition(tweenComponent, tweenComponent.from, tweenComponent.to, tweenComponent.duration);
	}

	/// <summary>
	/// Picks the sprite whose name matches the object name. With a boss present, it draws the
	/// snowball one layer above the boss. Health is 5 for big or summoned snowballs and 3
	/// otherwise, while attack stays unchanged.
	/// </summary>
	private void SnowBallInit()
	{
		if (isSnowBall)
		{
			if (!DieConfirm())
			{
				UnitySingleton<AudioManager>.instance.PlaySound("SnowBallRollling", true);
			}
			GETSprite.SetSprite(GETSprite.GetSpriteIdByName(base.gameObject.name));
			if (UnitySingleton<InGamePlayManager>.instance.GETBoss != null && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior != null)
			{
				GETSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder + 1;
			}
			if (isBigSnowBall)
			{
				transform.localScale = Vector3.one * 2f;
				GETStatInfo.SetStatsInfo(5, GETStatInfo.GetAttack);
			}
			else
			{
				transform.localScale = Vector3.one * ((!isSummonEvent) ? 1f : 2f);
				if (isSummonEvent)
				{
					GETStatInfo.SetStatsInfo(5, GETStatInfo.GetAttack);
				}
				else
				{
					GETStatInfo.SetStatsInfo(3, GETStatInfo.GetAttack);
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the snowball path handled the death by dropping coins and hiding into the
	/// pool, which tells PlayDieAction to skip the die animation.
	/// </summary>
	public bool SetSnowBallMustDie()
	{
		if (isSnowBall)
		{
			ShowCoins();
			UnitySingleton<AudioManager>.instance.StopSound("SnowBallRollling");
			ResourceManager.HidePoolItem(gameObject);
			return true;
		}
		return false;
	}

	/// <summary>
	/// For a snowball, each hit multiplies scale by 0.8 (2 → 1.6 → 1.28), starts a 0.5 s hit pause
	/// and spawns a break effect, then passes 1 instead of the incoming value on to the base
	/// PlayDamageSound.
	/// </summary>
	private int SnowBallState(int damagedValue)
	{
		if (!isSnowBall)
		{
			return damagedValue;
		}
		transform.localScale *= 0.8f;
		DamagedCompleteAction();
		GameObject gameObject = UnitySingleton<EffectManager>.instance.ShowEffect("SnowBall_Destroy", base.transform.position, transform.localScale.x, false, null, null);
		tk2dSprite componentInChildren = gameObject.GetComponent<tk2dSprite>();
		if ((bool)componentInChildren)
		{
			// The effect goes just below the player's weapon. With a boss present, the effect and
			// the snowball go one layer above the boss; otherwise the snowball goes one layer
			// below the effect.
			componentInChildren.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETWeaponSprite.SortingOrder - 1;
			if ((bool)UnitySingleton<InGamePlayManager>.instance.GETBoss)
			{
				componentInChildren.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder + 1;
				GETSprite.SortingOrder = componentInChildren.SortingOrder;
			}
			else
			{
				GETSprite.SortingOrder = componentInChildren.SortingOrder - 1;
			}
		}
		return 1;
	}

	/// <summary>
	/// Used when the player's body hits the snowball. It hides the snowball at once and drops the
	/// coins when the break effect's animation ends.
	/// </summary>
	private void PCBodyCollisionHideSnowBall()
	{
		ResourceManager.HidePoolItem(gameObject);
		UnitySingleton<AudioManager>.instance.StopSound("SnowBallRollling");
		UnitySingleton<EffectManager>.instance.ShowEffect("SnowBall_Destroy", base.transform.position, transform.localScale.x, false, null, PCBodyCollisionHideAnimationEnd);
	}

	private void PCBodyCollisionHideAnimationEnd(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		ShowCoins();
	}

	/// <summary>
	/// Moves left at MoveSpeed units per second; for example, 4.5 × 0.02 s gives 0.09 units per
	/// frame.
	/// </summary>
	private void Move()
	{
		transform.position += Vector3.left * MoveSpeed * Time.deltaTime;
	}

	/// <summary>
	/// Shows the countdown child, calls BombManTriggerSwitchInit by name on the child "Body", and
	/// starts the CounterTimer with this NPC's time and distance.
	/// </summary>
	private void BomberManInit()
	{
		if (isBombMan)
		{
			if ((bool)GETChildCount)
			{
				GETChildCount.SetActive(true);
			}
			UtilManager.CallFunctionFromTarget(transform.FindChild("Body").gameObject, "BombManTriggerSwitchInit");
			if ((bool)BombTimer)
			{
				BombTimer.counterTime = bombManTimer;
				BombTimer.setDistance = bombManBombCountDistance;
				BombTimer.enabled = true;
				BombTimer.StartTimer();
			}
		}
	}

	/// <summary>
	/// Applies damage equal to the current health and stops the NPC in place.
	/// </summary>
	private void BombManTimeOverEvent()
	{
		if ((bool)GETChildCount)
		{
			GETChildCount.SetActive(false);
		}
		base.TakeDamaged(GETStatInfo.GetHealth);
		base.rigidbody2D.velocity = Vector2.zero;
	}

	/// <summary>
	/// Applies damage equal to the current health, then spawns an explosion that deals this NPC's
	/// attack value and targets this transform.
	/// </summary>
	private void BombManBombEvent()
	{
		if ((bool)GETChildCount)
		{
			GETChildCount.SetActive(false);
		}
		base.TakeDamaged(GETStatInfo.GetHealth);
		EffectDamageBase effectDamageBase = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", base.transform.position, m_BombScale);
		if ((bool)effectDamageBase)
		{
			effectDamageBase.SetDamage(GETStatInfo.GetAttack, true, default(Vector2));
			effectDamageBase.m_TargetTrans = base.transform;
		}
	}

	/// <summary>
	/// Turns off gravity and knock-back, then starts the polling coroutine that stops the fly-in at
	/// angelXPos.
	/// </summary>
	private void AngelInit()
	{
		if (isAngel)
		{
			base.rigidbody2D.gravityScale = 0f;
			isNotUseKnockBack = true;
			isAngelMoveState = true;
			AngelTweenComponentState(true);
			StartCoroutine("AngelSetTargetPos");
		}
	}

	private void AngelTweenComponentState(bool isActive)
	{
		if (GetComponent<TweenPosition>() != null)
		{
			GetComponent<TweenPosition>().enabled = isActive;
		}
	}

	/// <summary>
	/// Checks the X position once per frame. On arrival it switches to idle and schedules the swoop
	/// after angelFlightDuration.
	/// </summary>
	private IEnumerator AngelSetTargetPos()
	{
		while (base.transform.position.x > angelXPos)
		{
			yield return null;
		}
		isAngelMoveState = false;
		Action(CharacterAction.ACTION_IDLE);
		Invoke("AngelAttackActionBegin", angelFlightDuration);
	}

	/// <summary>
	/// Cancels any duplicate pending call first. A dead angel only disables its tween. A living one
	/// fixes the swoop end point and start time, then updates the swoop every 0.01 s.
	/// </summary>
	private void AngelAttackActionBegin()
	{
		CancelInvoke("AngelAttackActionBegin");
		if (GETStatInfo.GetHealth > 0)
		{
			UnitySingleton<AudioManager>.instance.PlaySound(base.SoundList[0], false);
			Action(CharacterAction.ACTION_ATTACK1);
			angelMoveEndPos = UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos;
			angelMoveEndPos -= Vector3.right * angelAttackEndXPos;
			angelAttackStartTime = Time.time;
			InvokeRepeating("AngelAttacking", 0.01f, 0.01f);
		}
		else
		{
			AngelTweenComponentState(false);
		}
	}

	/// <summary>
	/// Rotates around a centre placed angelCurveHeight below the midpoint of the current and end
	/// positions, so the path curves downward. The centre is recomputed from the current position
	/// on each tick. Vector3.Slerp clamps t to 1. The swoop ends once X is within 0.1 of the end X.
	/// </summary>
	private void AngelAttacking()
	{
		if (GETStatInfo.GetHealth > 0)
		{
			Vector3 vector = (transform.position + angelMoveEndPos) * 0.5f;
			vector -= new Vector3(0f, angelCurveHeight, 0f);
			Vector3 from = transform.position - vector;
			Vector3 to = angelMoveEndPos - vector;
			float t = (Time.time - angelAttackStartTime) / angelAttackMoveSpeed;
			transform.position = Vector3.Slerp(from, to, t);
			transform.position += vector;
			if (transform.position.x <= angelMoveEndPos.x + 0.1f)
			{
				CancelInvoke("AngelAttacking");
				AngelAttackActionEnd();
			}
		}
		else
		{
			AngelTweenComponentState(false);
		}
	}

	/// <summary>
	/// Hides the angel when its swoop reaches the end point.
	/// </summary>
	private void AngelAttackActionEnd()
	{
		if ((bool)gameObject)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces any TweenPosition with a fresh, disabled one and resets the dash count and attack
	/// flag. It cancels leftover collider polling so the collider is enabled again, then starts the
	/// first show.
	/// </summary>
	private void AssasinInit()
	{
		if (isAssassin && !DieConfirm())
		{
			if (tweenComponent != null)
			{
				UnityEngine.Object.Destroy(tweenComponent);
			}
			tweenComponent = gameObject.AddComponent<TweenPosition>();
			tweenComponent.enabled = false;
			base.rigidbody2D.gravityScale = 0f;
			assasinCurrentCount = 0;
			isNotUseKnockBack = true;
			isAssasinAttack = false;
			GETAssasinActionStartPos = assasinStartPos;
			isAssasinColliderState = true;
			if (IsInvoking("AssasinColliderState"))
			{
				CancelInvoke("AssasinColliderState");
			}
			AssasinBeginShow();
		}
	}

	/// <summary>
	/// Outside Infinity mode, a living assassin removes itself when a boss is present. It cancels
	/// all its pending invokes and returns false so the caller stops the cycle.
	/// </summary>
	private bool AssasinStateCheck()
	{
		if ((bool)UnitySingleton<InGamePlayManager>.instance.GETBoss && UnitySingleton<DataManager>.instance.GETGameMode != GameMode.Infinity && !DieConfirm())
		{
			CancelInvoke();
			gameObject.SetActive(false);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs after the Damaged clip. Unless the NPC is dead or in a show or hide state, it resumes
	/// Attack1 from the saved frame and blocks further hit reactions this cycle.
	/// </summary>
	private void AssasinDamagedAfterAction()
	{
		isDamageMotionSkip = true;
		if (GETAnimator != null && !DieConfirm() && GETCurrentState != CharacterState.STATE_HIDE_FROM_SHOW && GETCurrentState != CharacterState.STATE_SHOW_FROM_HIDE)
		{
			GETAnimator.PlayFromFrame("AlienType04_Attack1", assasinCurrentFrame);
		}
	}

	/// <summary>
	/// Places the assassin at the current start X. The height comes from the Infinity selection
	/// (2.5 by default) or is 3 in other modes. Then it either attacks, or plays the show animation
	/// and schedules AssasinEndHide after the time to the "HideBegin" frame.
	/// </summary>
	private void AssasinBeginShow()
	{
		CancelInvoke("AssasinBeginShow");
		if (DieConfirm())
		{
			return;
		}
		if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
		{
			switch (UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinitySelectProb)
			{
			case 1:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 2.82f;
				break;
			case 2:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 2.84f;
				break;
			case 3:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 3.06f;
				break;
			case 4:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 2.5f;
				break;
			case 5:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 3.06f;
				break;
			default:
				transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 2.5f;
				break;
			}
		}
		else
		{
			transform.position = Vector3.right * GETAssasinActionStartPos + Vector3.up * 3f;
		}
		if (isAssasinAttack)
		{
			AssasinAttack();
		}
		else
		{
			UnitySingleton<AudioManager>.instance.PlaySound("SamaYeonCreateShields", false);
			Action(CharacterAction.ACTION_SHOW_FROM_HIDE);
			float time = TK2DHelper.SecondFromAnimationFrame(gameObject, "HideBegin");
			Invoke("AssasinEndHide", time);
		}
		if (GETAnimator != null)
		{
			GETAnimator.Play();
		}
	}

	private void AssasinBeginMoveEvent(float startPos, float endPos, float duration, string callWhenFinished)
	{
		if (!DieConfirm())
		{
			TweenEventBegin(startPos, endPos, duration, callWhenFinished);
		}
	}

	/// <summary>
	/// Polled every 0.1 s while the flag is false, which keeps the collider disabled. Once
	/// AssasinAttack sets the flag true, the next poll stops the repetition and re-enables the
	/// collider as a trigger.
	/// </summary>
	private void AssasinColliderState()
	{
		if (!DieConfirm())
		{
			if (isAssasinColliderState)
			{
				CancelInvoke("AssasinColliderState");
			}
			if ((bool)BodyCollision)
			{
				BodyCollision.isTrigger = isAssasinColliderState;
				BodyCollision.enabled = isAssasinColliderState;
			}
		}
	}

	/// <summary>
	/// Plays the hide animation and tweens from assasinStartPos to assasinStartPos minus
	/// assasinStopPos. When the tween ends, AssasinEndMoveEventFromHide runs.
	/// </summary>
	private void AssasinEndHide()
	{
		CancelInvoke("AssasinEndHide");
		if (!DieConfirm())
		{
			UnitySingleton<AudioManager>.instance.PlaySound("Wind2", false);
			AssasinBeginMoveEvent(assasinStartPos, assasinStartPos - assasinStopPos, assasinMoveSpeed, "AssasinEndMoveEventFromHide");
			Action(CharacterAction.ACTION_HIDE_FROM_SHOW);
		}
	}

	/// <summary>
	/// Disables the collider through repeated polling, switches the start X to the attack position
	/// and schedules the attack reappearance.
	/// </summary>
	private void AssasinEndMoveEventFromHide()
	{
		if (!DieConfirm() && AssasinStateCheck())
		{
			isAssasinColliderState = false;
			InvokeRepeating("AssasinColliderState", 0.1f, 0.1f);
			GETAssasinActionStartPos = assasinAttackStartPos;
			isAssasinAttack = true;
			Invoke("AssasinBeginShow", assasinEndHideAfterWaitTime);
		}
	}

	/// <summary>
	/// Plays Attack1 with AssasinAttackTrigger as its frame-event handler.
	/// </summary>
	private void AssasinAttack()
	{
		if (!DieConfirm())
		{
			CancelInvoke("AssasinAttack");
			isAssasinColliderState = true;
			Action(CharacterAction.ACTION_ATTACK1, null, AssasinAttackTrigger);
		}
	}

	/// <summary>
	/// A frame event with eventInt 1 plays the slash sound. Any other event starts the attack dash
	/// tween, which ends in AssasinEndMoveEventFromAttack.
	/// </summary>
	private void AssasinAttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if (!DieConfirm())
		{
			if (arg2.frames[arg3].eventInt == 1)
			{
				UnitySingleton<AudioManager>.instance.PlaySound("Sword04", false);
			}
			else
			{
				AssasinBeginMoveEvent(assasinAttackStartPos, assasinAttackStartPos - assasinAttackStopPos, assasinAttackMoveSpeed, "AssasinEndMoveEventFromAttack");
			}
		}
	}

	/// <summary>
	/// Counts finished dashes and returns the assassin to the pool at assasinShowCount. Otherwise
	/// it clears the skip flag and schedules another show from the starting X.
	/// </summary>
	private void AssasinEndMoveEventFromAttack()
	{
		if (!DieConfirm())
		{
			assasinCurrentCount++;
			if (assasinCurrentCount == assasinShowCount)
			{
				poolitem.ActiveObject = false;
				return;
			}
			isDamageMotionSkip = false;
			GETAssasinActionStartPos = assasinStartPos;
			isAssasinAttack = false;
			Invoke("AssasinBeginShow", assasinAttackAfterWaitTime);
		}
	}

	/// <summary>
	/// Always turns physics back on and clears the jump-hit flags. A partial reset (false) keeps
	/// isMove, the bounce and last-damage flags, and the velocity, so a bounce in progress can
	/// continue.
	/// </summary>
	protected void ResetDamagedSwitch(bool isAllReset = true)
	{
		isKinematic = false;
		isJump2AttackHit = false;
		isJump2Attack3 = false;
		if (isAllReset)
		{
			isMove = true;
			isBouncyStart = false;
			isDamagedLast = false;
			base.rigidbody2D.velocity = Vector3.zero;
			isKinematic = false;
		}
		isAfterDisappear = false;
	}

	/// <summary>
	/// Positive hits on non-summons add to the rush combo, which in Guerrilla mode also needs
	/// isUseComboCount. An angel's swoop is cancelled before the base call whatever that call
	/// returns. When the base call accepts the hit, the reaction depends on variant and on whether
	/// the NPC is grounded and not rising.
	/// </summary>
	protected override bool TakeDamaged(int damagedValue)
	{
		GETSprite.FlipX = false;
		if (damagedValue > 0 && !isSummonEvent)
		{
			if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Guerrilla)
			{
				if (isUseComboCount)
				{
					Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseRushCommand);
				}
			}
			else
			{
				Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseRushCommand);
			}
		}
		if (isAngel)
		{
			UnitySingleton<AudioManager>.instance.PlaySound("AngelDeath", false);
			CancelInvoke("AngelAttacking");
		}
		if (base.TakeDamaged(damagedValue))
		{
			if (GETObjectShakeBase != null)
			{
				GETObjectShakeBase.StartShake(0.01f, false);
			}
			isMove = false;
			isAfterDisappear = false;
			if (isGrounded && !(base.rigidbody2D.velocity.y > 0f) || isAssassin || isAngel)
			{
				if (isAssassin)
				{
					UnitySingleton<AudioManager>.instance.PlaySound(VoiceList[0], false);
					// The assassin ignores the reaction and returns false while the Damaged clip
					// plays, while a resume is pending, after it has resumed once this cycle, past
					// frame 14, or while hiding.
					if (TK2DHelper.IsPlaying(gameObject, "Damaged") || IsInvoking("AssasinDamagedAfterAction") || isDamageMotionSkip || GETAnimator.CurrentFrame > 14 || GETCurrentState == CharacterState.STATE_HIDE_FROM_SHOW)
					{
						return false;
					}
					if (GETAnimator != null && (GETCurrentState == CharacterState.STATE_SHOW_FROM_HIDE || (GETCurrentState == CharacterState.STATE_ATTACK1 && GETAnimator.CurrentFrame <= 14)))
					{
						assasinCurrentFrame = GETAnimator.CurrentFrame;
					}
					TK2DHelper.PlayAnimation(gameObject, "Damaged");
					float time = TK2DHelper.SecondFromAnimationFrame(gameObject, "Damaged");
					Invoke("AssasinDamagedAfterAction", time);
				}
				else if (isSnowBall)
				{
					UnitySingleton<AudioManager>.instance.PlaySound("SnowBallCrash", false);
					UnitySingleton<AudioManager>.instance.StopSound("SnowBallRollling");
					DamagedCompleteAction();
				}
				else
				{
					Action(CharacterAction.ACTION_DAMAGED, DamagedComplete);
				}
			}
			else
			{
				if (isDestroyer)
				{
					Action(CharacterAction.ACTION_DAMAGED, DamagedComplete);
				}
				else
				{
					Action(CharacterAction.ACTION_DAMAGED_B, DamagedComplete);
				}
			}
			if (isBombMan)
			{
				isDistanceEventSwitch = false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spawns the punch effect at the NPC's position at scale 1.
	/// </summary>
	private void DamagedShowEffect()
	{
		UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", Position, 1f, false, null, null);
	}

	/// <summary>
	/// Sets kill exp by game mode; summons in Guerrilla look up stats under the object name
	/// prefixed with "Sumon_". It then raises the kill count and score, drops coins, applies the
	/// Infinity time bonus or the quest check, starts the timed death chain, and launches the body.
	/// </summary>
	protected override void DieEventStart()
	{
		base.DieEventStart();
		switch (UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case GameMode.Guerrilla:
			if (GETStatInfo.GetIsSummon)
			{
				UnitySingleton<InGamePlayManager>.instance.GETKillExp = GETStatInfo.GetEventDungeonStatsInfo("Sumon_" + base.gameObject.name, UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage).exp;
			}
			else
			{
				UnitySingleton<InGamePlayManager>.instance.GETKillExp = GETStatInfo.GetEventDungeonStatsInfo(base.gameObject.name, UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter, UnitySingleton<DataManager>.instance.GETGuerillaDungeonStage).exp;
			}
			break;
		case GameMode.Boss:
			UnitySingleton<InGamePlayManager>.instance.GETKillExp = GETStatInfo.GetEventDungeonStatsInfo(base.gameObject.name, UnitySingleton<DataManager>.instance.GETBossDungeonChapter, UnitySingleton<DataManager>.instance.GETBossDungeonStage).exp;
			break;
		case GameMode.Infinity:
			UnitySingleton<InGamePlayManager>.instance.GETKillExp = GETStatInfo.GetInfinityStatsInfo(UnitySingleton<InfinityManager>.instance.GETCurrentChapter).exp;
			break;
		default:
			UnitySingleton<InGamePlayManager>.instance.GETKillExp = GETStatInfo.GetStatsInfo().exp;
			break;
		}
		Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelIncreaseKillCommand);
		if (isAssassin)
		{
			if ((bool)GetComponent<TweenPosition>())
			{
				GetComponent<TweenPosition>().enabled = false;
			}
			isAssasinAttack = false;
			base.rigidbody2D.gravityScale = 1f;
			isAssasinColliderState = true;
			if (IsInvoking("AssasinColliderState"))
			{
				CancelInvoke("AssasinColliderState");
			}
		}
		if (isAngel)
		{
			base.rigidbody2D.gravityScale = 1f;
			UnitySingleton<AudioManager>.instance.PlaySound(VoiceList[1], false);
			Action(CharacterAction.ACTION_DIE);
			StartCoroutine("DieEventComplete", 0.01f);
			ShowCoins();
		}
		// Any NPC with a CounterTimer child explodes on death.
		if ((bool)BombTimer)
		{
			BombManBombEvent();
		}
		UnitySingleton<InGamePlayManager>.instance.Score = GETStatInfo.GETScore;
		if (isInstantCoin && !isAngel)
		{
			Invoke("ShowCoins", 0.5f);
		}
		if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Infinity)
		{
			UnitySingleton<InfinityManager>.instance.TimePlus(false, GETStatInfo.GetInfinityAddTime);
		}
		else
		{
			Singleton<QuestManager>.instance.QuestSuccessCheck(Quest_Type.MonsterKill, 0);
		}
		// Non-snowballs wait for the length of the DieBefore clip before continuing. Snowballs
		// continue after 0.01 s. Angels use their own coroutine started above.
		if (!isAngel)
		{
			if (!isSnowBall)
			{
				Action(CharacterAction.ACTION_DIEBEFORE);
				if (gameObject.activeSelf)
				{
					StartCoroutine("DieEventComplete", TK2DHelper.SecondFromAnimationFrame(GETAnimator, "DieBefore"));
				}
			}
			else if (gameObject.activeSelf)
			{
				StartCoroutine("DieEventComplete", 0.01f);
			}
		}
		// Runs before the velocity is set, because the full reset zeroes the velocity. Example
		// with the defaults: dying at y = 4 (≥ 3) gives (9, -9); dying at y = 1 gives (9, 9).
		ResetDamagedSwitch();
		if (isAssassin)
		{
			base.rigidbody2D.velocity = DieVelocity;
		}
		else if (isAngel)
		{
		}
		else if (base.transform.position.y >= ChangeDieVelocityPosY)
		{
			base.rigidbody2D.velocity = DownVelocity;
		}
		else
		{
			base.rigidbody2D.velocity = DieVelocity;
		}
	}

	/// <summary>
	/// CancelInvoke stops a pending delayed drop from adding a second batch. The gold event
	/// replaces coins with one gold item; otherwise each coin count comes from GetProbability over
	/// its low and high stats, doubled during the X2 event.
	/// </summary>
	private void ShowCoins()
	{
		CancelInvoke("ShowCoins");
		if (UnitySingleton<InGamePlayManager>.instance.GETRushComboGoldEvent)
		{
			UnitySingleton<ItemManager>.instance.GetItem(itemController, "Item_Gold", base.transform.position, true, 1);
			return;
		}
		int num = ((!UnitySingleton<InGamePlayManager>.instance.GETRushComboCoinX2Event) ? 1 : 2);
		UnitySingleton<ItemManager>.instance.GetItem(itemController, "Item_GCoin", Position, true, MathHelper.GetProbability(GETStatInfo.GETLowGCoin, GETStatInfo.GETHighGCoin) * num);
		UnitySingleton<ItemManager>.instance.GetItem(itemController, "Item_SCoin", Position, true, MathHelper.GetProbability(GETStatInfo.GETLowSCoin, GETStatInfo.GETHighSCoin) * num);
	}

	/// <summary>
	/// A non-angel pauses its animation and waits through GroundCheckInvoke for landing before
	/// DieEvent. An angel instead checks every 0.01 s whether it has fallen far enough.
	/// </summary>
	private IEnumerator DieEventComplete(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if (!isAngel)
		{
			if (GETAnimator != null)
			{
				GETAnimator.Pause();
			}
			GroundCheckInvoke("DieEvent");
		}
		else
		{
			InvokeRepeating("AngelDieAfterMoveDown", 0.01f, 0.01f);
		}
	}

	/// <summary>
	/// Polled through InvokeRepeating. It stops polling before clearing the NPC.
	/// </summary>
	private void AngelDieAfterMoveDown()
	{
		// The angel is cleared only after falling below ANGEL_DIE_LOWER_LINE.
		if (base.transform.position.y <= ANGEL_DIE_LOWER_LINE)
		{
			CancelInvoke("AngelDieAfterMoveDown");
			DieAfterNpcClear();
		}
	}

	/// <summary>
	/// Resumes the animation paused in DieEventComplete, then plays the death.
	/// </summary>
	private void DieEvent()
	{
		if (GETAnimator != null)
		{
			GETAnimator.Resume();
		}
		PlayDieAction();
	}

	/// <summary>
	/// Reports the kill to the daily quest controller. Snowballs stop after hiding into the pool;
	/// others play the Die clip ending in DieComplete. Objects named "AlienType…" also get an
	/// explosion on each frame event of that clip.
	/// </summary>
	public void PlayDieAction()
	{
		UnitySingleton<TodayQuestController>.instance.QuestStateCheck(25000004, 1);
		if (SetSnowBallMustDie())
		{
			return;
		}
		Action(CharacterAction.ACTION_DIE, DieComplete);
		if (base.gameObject.name.Contains("AlienType") && (bool)GETAnimator)
		{
			GETAnimator.AnimationEventTriggered = Stage5MachineDieTriggerEvent;
		}
	}

	/// <summary>
	/// Spawns an explosion with damage 1 at the NPC.
	/// </summary>
	private void Stage5MachineDieTriggerEvent(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		EffectDamageBase effectDamageBase = UnitySingleton<EffectManager>.instance.ShowDamageEffect("Public_NewExplosion", base.transform.position, 1f);
		effectDamageBase.SetDamage(1, false, default(Vector2));
	}

	/// <summary>
	/// Either blinks out through DieAlphaEvent in the active-false state, or clears at once when
	/// isNotAlphaEvent is set.
	/// </summary>
	private void DieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		if (!isNotAlphaEvent)
		{
			Action(CharacterAction.ACTION_ACTIVEFALSE);
			StartCoroutine(DieAlphaEvent());
		}
		else
		{
			DieAfterNpcClear();
		}
	}

	/// <summary>
	/// Hit-stop: it freezes the animation and schedules ResumeAnimation after pauseTime seconds.
	/// </summary>
	private void PauseAnimationAfterResume(float pauseTime)
	{
		if (GETAnimator != null)
		{
			GETAnimator.Pause();
		}
		Invoke("ResumeAnimation", pauseTime);
	}

	/// <summary>
	/// Destroyers and snowballs regain movement here. Other NPCs get it back through
	/// DamagedAfterRun once they land and stop.
	/// </summary>
	private void ResumeAnimation()
	{
		if (GETAnimator != null)
		{
			GETAnimator.Resume();
		}
		if (isDestroyer || isSnowBall)
		{
			isMove = true;
		}
		isKinematic = false;
	}

	/// <summary>
	/// Returns true, meaning the hit is ignored, only for a dodge NPC hit by a non-jump attack
	/// while it is in the jump-attack state.
	/// </summary>
	private bool DisappearisNotDamage(bool isJumpAttack = false)
	{
		if (!DisappearIfAttacked)
		{
			return false;
		}
		if (!isJumpAttack && GETCurrentState == CharacterState.STATE_JUMP1ATTACK)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Routes each hit through the snowball shrink first. For other NPCs the value passes through
	/// unchanged.
	/// </summary>
	protected override int PlayDamageSound(int damagedValue, int index)
	{
		damagedValue = SnowBallState(damagedValue);
		return base.PlayDamageSound(damagedValue, index);
	}

	/// <summary>
	/// Assassins drop the completion callback. An accepted index-0 hit after a last-damage reaction
	/// starts a bounce once the NPC is grounded. The method returns false on every path.
	/// </summary>
	protected override bool AttackDamagedProcess(int attackDamaged, int index, Action funtion, bool isJump = false)
	{
		if (DisappearisNotDamage(isJump))
		{
			return false;
		}
		if (isAssassin)
		{
			funtion = null;
		}
		if (base.AttackDamagedProcess(attackDamaged, index, funtion, isJump) && !isAssassin && index == 0 && isDamagedLast)
		{
			isBouncyStart = true;
			GroundCheckInvoke("DamagedAfterBounce");
		}
		return false;
	}

	/// <summary>
	/// Restores gravity and plays DieBefore as a hit reaction ending in the usual hit pause.
	/// </summary>
	private void SetIsJump2Attack3()
	{
		isJump2Attack3 = true;
		base.rigidbody2D.gravityScale = 1f;
		Action(CharacterAction.ACTION_DIEBEFORE, DamagedComplete);
	}

	/// <summary>
	/// Living summons run away facing flipped. Others run only while isMove is set and face
	/// unflipped.
	/// </summary>
	public void PlayRunAction()
	{
		if (!DieConfirm())
		{
			if (isSummonEvent && !isSnowBall)
			{
				PlayRunAway();
				GETSprite.FlipX = true;
			}
			else
			{
				if (isMove)
				{
					PlayRun();
				}
				GETSprite.FlipX = false;
			}
		}
	}

	/// <summary>
	/// For a grounded dodge NPC whose latch is clear, a roll from GetProbability(0, 99, 50) makes
	/// it dodge. It spawns the ninja effect, teleports to fAppearPos and enters the jump attack
	/// paused, with physics off. The jump resumes when the effect's animation event fires.
	/// </summary>
	protected override void PlayAttack1DamageAction()
	{
		base.PlayAttack1DamageAction();
		if (DisappearIfAttacked && !isDistanceEventSwitch && isGrounded && MathHelper.GetProbability(0, 99, 50))
		{
			GETColor = Color.white;
			CancelInvoke("ResumeAnimation");
			isDistanceEventSwitch = true;
			isKinematic = true;
			UnitySingleton<EffectManager>.instance.ShowEffect("Ninja_ActiveEffect", base.transform.position - Vector3.one * 0.5f, NinjaEffectTrigger, null);
			base.transform.position = fAppearPos;
			Action(CharacterAction.ACTION_JUMP1ATTACK);
			if (GETAnimator != null)
			{
				GETAnimator.Pause();
			}
		}
	}

	/// <summary>
	/// Fixed 0.5 s hit pause, used by snowballs.
	/// </summary>
	private void DamagedCompleteAction()
	{
		PauseAnimationAfterResume(0.5f);
	}

	/// <summary>
	/// Hit pause whose length comes from the player's current weapon.
	/// </summary>
	private void DamagedComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		PauseAnimationAfterResume(UnitySingleton<InGamePlayManager>.instance.GetPlayerWeapon.GETNpcDamagedAfterStopTime);
	}

	/// <summary>
	/// Resumes the paused jump and hooks its frame event, holding the NPC still with physics off
	/// until that event fires.
	/// </summary>
	private void PlayJump1Attack()
	{
		if (GETAnimator != null)
		{
			GETAnimator.Resume();
			GETAnimator.AnimationEventTriggered = Jump1AttackTriggerEvent;
		}
		isKinematic = true;
		base.rigidbody2D.velocity = Vector2.zero;
	}

	/// <summary>
	/// Animation event of the ninja effect. It resumes the jump only if the NPC is still in the
	/// jump-attack state.
	/// </summary>
	public void NinjaEffectTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		GETColor = Color.white;
		if (GETCurrentState == CharacterState.STATE_JUMP1ATTACK)
		{
			PlayJump1Attack();
		}
	}

	/// <summary>
	/// At the jump's frame event, physics comes back and the left and down drift starts.
	/// </summary>
	private void Jump1AttackTriggerEvent(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		isAfterDisappear = true;
		isKinematic = false;
	}

	/// <summary>
	/// The flag is set for every character, but the last-damage reaction plays only when the
	/// selected character is joun.
	/// </summary>
	protected override void PlayLastDamagedAction()
	{
		isDamagedLast = true;
		if (Singleton<PlayerAccountManager>.instance.selectChar == PlayerCharacterType.joun)
		{
			if (isSnowBall)
			{
				DamagedCompleteAction();
			}
			else
			{
				Action(CharacterAction.ACTION_LASTDAMAGED, DamagedComplete);
			}
		}
	}

	/// <summary>
	/// Only an airborne dodge NPC reacts, by taking the fall hit and arming the bounce.
	/// </summary>
	protected override void PlayDamagedJump1Action()
	{
		if (!isGrounded && DisappearIfAttacked)
		{
			SetIsJump2Attack3();
			isJump2AttackHit = true;
		}
	}

	/// <summary>
	/// Kinematic while airborne, so the NPC hangs in the air. Dodge NPCs also take the fall hit,
	/// which lets RunTimeEvent start the bounce.
	/// </summary>
	protected override void PlayDamagedJump2Action()
	{
		isJump2AttackHit = true;
		isKinematic = !isGrounded;
		if (DisappearIfAttacked)
		{
			SetIsJump2Attack3();
		}
	}

	/// <summary>
	/// Triggers the melee attack once per approach through the isDistanceEventSwitch latch.
	/// </summary>
	private void NPCAttackDistance(float distance)
	{
		if (isNotAttack || isSummonEvent || !isMove)
		{
			return;
		}
		if (!isDistanceEventSwitch && distance <= AttackDistance)
		{
			isDistanceEventSwitch = true;
			Attack();
		}
	}

	/// <summary>
	/// Example with AttackDistance 1 and longAttackDistance 6: a distance of 4 fires the ranged
	/// attack and 0.5 the melee. No latch is used, so the check repeats every frame while isMove is
	/// true.
	/// </summary>
	private void DestroyerDistance(float distance)
	{
		if (isMove)
		{
			if (distance > AttackDistance && distance <= longAttackDistance)
			{
				Attack(false);
			}
			if (distance <= AttackDistance)
			{
				Attack();
			}
		}
	}

	private void PlayRunAway()
	{
		Action(CharacterAction.ACTION_RUNAWAY);
	}

	private void PlayRun()
	{
		Action(CharacterAction.ACTION_RUN);
	}

	/// <summary>
	/// The destroyer's melee returns before hooking the arrow callbacks. Its ranged attack, and any
	/// archer attack, hook ArchorTrigger to spawn arrows and ArchorComplete to replay the clip.
	/// </summary>
	private void Attack(bool isAction = true)
	{
		if (isAction)
		{
			Action(CharacterAction.ACTION_ATTACK1);
			if (isDestroyer)
			{
				return;
			}
		}
		else if (isDestroyer)
		{
			Action(CharacterAction.ACTION_ATTACK2);
		}
		if (!isArcher && !isDestroyer)
		{
			return;
		}
		if (GETAnimator != null)
		{
			GETAnimator.AnimationCompleted = ArchorComplete;
			GETAnimator.AnimationEventTriggered = ArchorTrigger;
		}
	}

	/// <summary>
	/// Replays the finished clip, so archers keep firing until the callbacks are cleared.
	/// </summary>
	private void ArchorComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		if (GETAnimator != null)
		{
			GETAnimator.Play();
		}
	}

	/// <summary>
	/// Spawns the arrow effect named "&lt;object name&gt;_Arrow" at the weapon, raised by
	/// bulletsYFixedHeight. It deals this NPC's attack value, is drawn one layer above the NPC, and
	/// is launched left at arrowSpeed.
	/// </summary>
	private void ArchorTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		Vector3 position = (Vector3.right * GetWeapon.position.x) + (Vector3.up * (GetWeapon.position.y + bulletsYFixedHeight));
		EffectDamageBase effectDamageBase = UnitySingleton<EffectManager>.instance.ShowDamageEffect(string.Format("{0}_{1}", base.gameObject.name, "Arrow"), position);
		if (effectDamageBase != null)
		{
			effectDamageBase.GETIsHideEffect = true;
			effectDamageBase.SetDamage(GETStatInfo.GetAttack, true, default(Vector2));
			effectDamageBase.GetComponent<tk2dSprite>().SortingOrder = GETSprite.SortingOrder + 1;
			UtilManager.TakeKnockBack(effectDamageBase.gameObject, LANVAREX.KnockBackDir.KnockBack_Left, arrowSpeed);
		}
	}

	/// <summary>
	/// Assassins and dead NPCs skip everything here. Grounded non-angels check distance, walk and
	/// recover from hits. Airborne NPCs handle archer and angel movement and the jump-hit bounce,
	/// then the post-hit glide.
	/// </summary>
	protected override void RunTimeEvent()
	{
		base.RunTimeEvent();
		if (!isLiving || isAssassin)
		{
			return;
		}
		if (isGrounded && !isAngel)
		{
			float distance = 0f;
			if (PlayerCharacter != null)
			{
				distance = Mathf.Abs(PlayerCharacter.PositionX - PositionX);
			}
			if (isDestroyer)
			{
				if (isMove)
				{
					DestroyerDistance(distance);
				}
			}
			else
			{
				NPCAttackDistance(distance);
			}
			if (isMove)
			{
				Move();
			}
			// Recovers once the animation has ended (not playing and not paused), or for a moving
			// snowball, but only when the velocity is exactly zero.
			if (((GETAnimator != null && !GETAnimator.Playing && !GETAnimator.Paused) || (isSnowBall && isMove)) && base.rigidbody2D.velocity == Vector2.zero)
			{
				DamagedAfterRun();
			}
		}
		else
		{
			if (isArcher && isLiving && !isDestroyer)
			{
				Move();
			}
			if (isAngel && isAngelMoveState)
			{
				Move();
			}
			if (isJump2AttackHit && isJump2Attack3)
			{
				Jump2AttackHitEvent();
			}
			DamagedAfterFastDown();
		}
		if (isAfterDisappear)
		{
			// Moves 6 units per second to the left and, per frame, down by one fixed-timestep
			// length; at a 0.02 s step that is 0.02 units per frame.
			base.transform.Translate(new Vector3(-6f * Time.deltaTime, -1f * Time.fixedDeltaTime, 0f));
		}
	}

	/// <summary>
	/// When the player is dead, archers lose their arrow callbacks and assassins are left alone.
	/// All others run left and scroll on by MoveSpeed.
	/// </summary>
	protected override void AllGameStopEvent()
	{
		base.AllGameStopEvent();
		if (PlayerCharacter != null && PlayerCharacter.DieConfirm())
		{
			if (isArcher || isAssassin)
			{
				if (isArcher && GETAnimator != null)
				{
					GETAnimator.AnimationCompleted = null;
					GETAnimator.AnimationEventTriggered = null;
				}
				return;
			}
			isMove = true;
			PlayRunAction();
			PositionX -= MoveSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Uses the partial reset so the bounce flag set just before survives, then bounces once the
	/// NPC is grounded.
	/// </summary>
	private void Jump2AttackHitEvent()
	{
		isBouncyStart = true;
		ResetDamagedSwitch(false);
		GroundCheckInvoke("DamagedAfterBounce");
	}

	/// <summary>
	/// Restarts the rolling sound for a living snowball if it stopped, then does a full reset back
	/// to running.
	/// </summary>
	private void DamagedAfterRun()
	{
		if (isSnowBall && !DieConfirm() && !UnitySingleton<AudioManager>.instance.IsPlaying("SnowBallRollling"))
		{
			UnitySingleton<AudioManager>.instance.PlaySound("SnowBallRollling", true);
		}
		ResetDamagedSwitch();
		PlayRunAction();
		isAfterDisappear = false;
		isDamagedLast = false;
	}

	/// <summary>
	/// Moves toward (pivot X, spawn ground Y) by at most flowDownSpeed per frame. Example: from x =
	/// 2 with a pivot of 5 and a step of 0.25, it takes about 12 frames, then stops and turns
	/// physics back on.
	/// </summary>
	private void DamagedAfterFastDown()
	{
		if (!isBouncyStart)
		{
			return;
		}
		if (transform.position.x >= baseLastDamagedTransPivot)
		{
			isBouncyStart = false;
			isKinematic = false;
			return;
		}
		Vector3 position = transform.position;
		Vector3 target = new Vector3(baseLastDamagedTransPivot, m_GroundPos.y, transform.position.z);
		Vector3 position2 = Vector3.MoveTowards(position, target, flowDownSpeed);
		transform.position = position2;
	}

	/// <summary>
	/// Knocks the NPC up and to the right by damagedAfterBounceValue.
	/// </summary>
	private void DamagedAfterBounce()
	{
		UtilManager.TakeKnockBack(gameObject, KnockBackDir.KnockBack_RightDiagonal, damagedAfterBounceValue, damagedAfterBounceValue);
		if (isBombMan)
		{
			isDistanceEventSwitch = false;
		}
	}

	/// <summary>
	/// Alternates clear and white every 0.025 s for six pairs, about 0.3 s, while scrolling with
	/// the ground. It ends early if the NPC is revived, and in that case the NPC is not cleared.
	/// </summary>
	private IEnumerator DieAlphaEvent()
	{
		float fDelay = 0.025f;
		int fadeCounter = 0;
		bool isClear = true;
		StartCoroutine("DieAfterMove");
		while (fadeCounter < 6 && DieConfirm())
		{
			if (isClear)
			{
				UnitySingleton<TK2DHelper>.instance.SetColor(mSprite, Color.clear);
			}
			else
			{
				UnitySingleton<TK2DHelper>.instance.SetColor(mSprite, Color.white);
				fadeCounter++;
			}
			isClear = !isClear;
			yield return new WaitForSeconds(fDelay);
		}
		StopCoroutine("DieAfterMove");
		if (DieConfirm())
		{
			DieAfterNpcClear();
		}
	}

	/// <summary>
	/// Waits one frame, then moves left each frame at the global flow speed so the corpse scrolls
	/// with the level until DieAlphaEvent stops it.
	/// </summary>
	private IEnumerator DieAfterMove()
	{
		yield return null;
		while (true)
		{
			transform.position += Vector3.left * (LANVAREX.FlowSpeed.flowTranslateSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple);
			yield return null;
		}
	}

	/// <summary>
	/// Deactivates the object and marks its pool item inactive so the pool can reuse it.
	/// </summary>
	private void DieAfterNpcClear()
	{
		gameObject.SetActive(false);
		if (poolitem != null)
		{
			poolitem.ActiveObject = false;
		}
	}
}
