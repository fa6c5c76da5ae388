/*
 * Snowman boss controller layered on the shared boss behavior. After appearing it plays an idle
 * clip, then IdleEnd, whose completion starts the run, background flow and the automatic pattern
 * loop. Each pick from the pattern table does one of four things: summons snowballs, dashes in to
 * grab the player, moves with an earthquake, or performs a standing earthquake. A grab is timed in
 * Update, which deals damage ticks until a tick limit, a release count or a counter attack ends
 * it. The hold flag, the current snowman state and the player-death latch link Update to the
 * animation callbacks, and player-death handling in Update takes priority over grab handling.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnowManBehavior : BossBehavior
{
	private const string SNOW_MAN_DASH_ATTACK_DOT_DAMAGE = "SnowMan_DashAttackDotDamage";

	private const string STAGE3_SNOW_MAN_PUSH = "Stage3_SnowManPush";

	/// <summary>
	/// Name of the coroutine started for summon patterns.
	/// </summary>
	private const string PLAY_SUMMON_NPC = "PlaySummonNPC";

	private const string SNOW_BALL = "SnowBall";

	private const string SNOW_BALL_DIE_EVENT = "SetSnowBallMustDie";

	/// <summary>
	/// After this many hold damage ticks the grab ends (checked in Update).
	/// </summary>
	private const int HOLDING_MAX_COUNT = 2;

	/// <summary>
	/// Number of pattern-1 (dash grab) entries put into the pattern table. The four weight fields
	/// act as entry counts, not true percentages, so nothing requires them to sum to 100.
	/// </summary>
	public int holdingPercentage;

	/// <summary>
	/// Number of pattern-0 (summon) entries put into the pattern table.
	/// </summary>
	public int summonNPCPercentage;

	/// <summary>
	/// Number of pattern-2 (moving earthquake) entries put into the pattern table.
	/// </summary>
	public int earthQuekePercentage;

	/// <summary>
	/// Number of pattern-3 (standing earthquake) entries; when zero, the mixed tail is built with
	/// end 3 instead of 4.
	/// </summary>
	public int earthQuakeStandPercentage;

	/// <summary>
	/// Last argument to the tween that carries the boss to earthQuakeEndPos.
	/// </summary>
	public float earthQuakeMoveSpeed;

	/// <summary>
	/// World x the moving earthquake travels to; y stays at the boss's current height.
	/// </summary>
	public float earthQuakeEndPos;

	/// <summary>
	/// Revert delay and speed after the moving earthquake's action completes.
	/// </summary>
	public float earthQuakeCompleteWaitTime = 2f;

	public float earthQuakeCompleteMoveSpeed = 2f;

	/// <summary>
	/// Revert delay and speed after the standing earthquake completes.
	/// </summary>
	public float earthQuakeStandCompleteWaitTime = 2f;

	public float earthQuakeStandCompleteMoveSpeed = 2f;

	public float summonCameraShakeTime;

	/// <summary>
	/// Seconds between hold damage ticks, measured from GETHoldingStartTime in Update.
	/// </summary>
	public float holdingTime;

	/// <summary>
	/// A grab ends early once holdingStartCounter reaches this value; at zero or below, it ends on
	/// the first Update that sees a hold.
	/// </summary>
	public int holdingReleaseCounter;

	/// <summary>
	/// Time.time of the last tick, or of the grab start when set through the public property.
	/// </summary>
	private float holdingStartTime;

	/// <summary>
	/// True while a grab is running; the tick logic in Update only runs while it is set.
	/// </summary>
	private bool isHoldSuccess;

	/// <summary>
	/// Prompt object loaded once in LateInit; code here only ever hides it.
	/// </summary>
	private GameObject pushButton;

	/// <summary>
	/// Which pattern is in flight. DashAttackEnd, DashAttackEndCustomEvent and PCDieHoldEndEvent
	/// branch on it, and reverts set it to STATE_BOSS_REVERT.
	/// </summary>
	private LANVAREX.CharacterState currentSnowmanState;

	/// <summary>
	/// Raised by HoldingCounter; reset when a dash begins and when a grab ends.
	/// </summary>
	private int holdingStartCounter;

	/// <summary>
	/// Damage ticks dealt in the current grab, also used as the attack index.
	/// </summary>
	private int holdingCounter;

	/// <summary>
	/// Latched when the player's health hits zero outside resurrection; it blocks grab handling
	/// until resurrection starts.
	/// </summary>
	private bool isPCDie;

	public float GETHoldingStartTime
	{
		get
		{
			return holdingStartTime;
		}
		set
		{
			holdingStartTime = value;
		}
	}

	public bool GETIsHoldSuccess
	{
		get
		{
			return isHoldSuccess;
		}
		set
		{
			isHoldSuccess = value;
		}
	}

	public GameObject GETPushButton => pushButton;

	protected override void LateInit()
	{
		base.LateInit();
		// The suffix makes summons use the snowball variant of the base summon name.
		SUMMON += "_SnowBall";
		pushButton = UnitySingleton<ResourceManager>.instance.LoadPrefap(LANVAREX.TK2DResourcesPath.EventPath + STAGE3_SNOW_MAN_PUSH, Singleton<LANVAREX.Groups>.instance.GETEVENTGroup, Vector3.zero, default(Vector3));
		pushButton.SetActive(false);
		// The boss starts off to the right: with flowTranslateSpeed -3, it sits at x = 17.5, y =
		// 3.
		transform.position = Vector3.right * (14.5f + Mathf.Abs(LANVAREX.FlowSpeed.flowTranslateSpeed)) + Vector3.up * 3f;
	}

	/// <summary>
	/// Sets a fixed sprite frame and does not call the base handling; it is also reused when the
	/// player resurrects during a boss scene event.
	/// </summary>
	public override void WarningPanelEndEventCall()
	{
		GETSprite.SetSprite(54);
	}

	/// <summary>
	/// Binds idle completion to the delayed game start, and binds the frame event to voice, quake
	/// sound and a vertical shake.
	/// </summary>
	private void PlayIdleAnimation()
	{
		Action(LANVAREX.CharacterAction.ACTION_BOSS_IDLE, IdleAnimationComplete, null);
		GETAnimator.AnimationEventTriggered = IdelAnimationTrigger;
	}

	private void IdelAnimationTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManVoice02", false, 0f);
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManEarthQuake", false, 0f);
		PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
	}

	private void IdleAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		BossGameStartAfterDelay();
	}

	/// <summary>
	/// Plays IdleEnd; the actual start waits for its completion. At that point it sets the run
	/// flag, tells the player to run, runs the base start, resumes background flow and starts the
	/// pattern loop, in that order.
	/// </summary>
	protected override void ActionFromBossGameStart()
	{
		TK2DHelper.PlayAnimation(gameObject, "IdleEnd");
		GETAnimator.AnimationCompleted = delegate
		{
			UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = true;
			UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "PlayRunAnimation");
			base.ActionFromBossGameStart();
			UnitySingleton<UtilManager>.instance.GameBackGroundFlowStart(false, 1f);
			PlayBossAutoStateMachine();
		};
	}

	protected override void BossAppearedInEvent()
	{
		base.BossAppearedInEvent();
		// Clears any camera shake left from the entrance before the idle clip triggers its own.
		UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
		PlayIdleAnimation();
	}

	protected override void AllGameStopEvent()
	{
		base.AllGameStopEvent();
		// Hides the push prompt only when the stop came with the player at zero health.
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo.GetHealth <= 0 && (bool)GETPushButton && GETPushButton.activeSelf)
		{
			GETPushButton.SetActive(false);
		}
	}

	/// <summary>
	/// The weights add pattern ids after any base entries. For example, summon 1, holding 2, quake
	/// 1 and stand 0 add 0,1,1,2, and end becomes 3 because no stand entries exist. The mixed list
	/// is then appended.
	/// </summary>
	protected override void RandomPatternTableSetup()
	{
		base.RandomPatternTableSetup();
		for (int i = 0; i < summonNPCPercentage; i++)
		{
			GETPatternList.Add(0);
		}
		for (int j = 0; j < holdingPercentage; j++)
		{
			GETPatternList.Add(1);
		}
		for (int k = 0; k < earthQuekePercentage; k++)
		{
			GETPatternList.Add(2);
		}
		for (int l = 0; l < earthQuakeStandPercentage; l++)
		{
			GETPatternList.Add(3);
		}
		int end = 0;
		end = ((earthQuakeStandPercentage > 0) ? 4 : 3);
		GETPatternList.AddRange(PatternTableMixed(GETPatternList, end));
	}

	protected override void AutoStateMachine()
	{
		base.AutoStateMachine();
		// Dispatches on the table entry at patternCounter; any id outside 0 to 3 falls back to
		// summon.
		switch (GETPatternList[patternCounter])
		{
		case 0:
			currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_SUMMON;
			// Summon and dash both clear the player's isDamagedSwitch, but only while the player
			// exists and is alive.
			if ((bool)UnitySingleton<InGamePlayManager>.instance.GetPlayer && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0)
			{
				UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;
			}
			StartCoroutine(PLAY_SUMMON_NPC);
			break;
		case 1:
			currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_DASHATTACK_BEGIN;
			// The dash grab is skipped if a counter already succeeded; the check then hides the
			// prompt and starts the revert itself.
			if (!CounterAttackSuccesConfirm())
			{
				UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(base.lockOnStartPos, base.lockOnEndPos, base.lockOnMoveVelocity, base.lockOnScaleVelocity, base.lockOnLiveTime);
				GETCurrentBossAttackIndex = 0;
				UnitySingleton<AudioManager>.instance.PlaySound("SnowManVoice01", false, 0f);
				DashAttackBegin();
			}
			break;
		case 2:
			// Attack indices 4 and 5 mark the two earthquake kinds; dash uses 0 and the hold ticks
			// use 1 and 2.
			GETCurrentBossAttackIndex = 4;
			currentSnowmanState = LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE;
			EarthQuakeAttack();
			break;
		case 3:
			GETCurrentBossAttackIndex = 5;
			currentSnowmanState = LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE_STAND;
			EarthQuakeStandAttack();
			break;
		default:
			currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_SUMMON;
			if ((bool)UnitySingleton<InGamePlayManager>.instance.GetPlayer && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0)
			{
				UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;
			}
			StartCoroutine(PLAY_SUMMON_NPC);
			break;
		}
	}

	protected override void SoundStopFromCounterAttack()
	{
		UnitySingleton<AudioManager>.instance.StopSound("SnowManVoice01");
	}

	/// <summary>
	/// Registers the two earthquake states as components on this object, then appends them and
	/// their actions to the lists before RegisterState.
	/// </summary>
	protected override void InitFsm()
	{
		base.InitFsm();
		FSM.AddState(LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE, base.RootCharacterState(gameObject.AddComponent<SnowManEarthQuakeAttack>(), null, null));
		FSM.AddState(LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE_STAND, base.RootCharacterState(gameObject.AddComponent<SnowManEarthQuakeStandAttack>(), null, null));
		playerStates.Add(LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE);
		playerStates.Add(LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE_STAND);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_SNOWMAN_EARTHQUAKE);
		playerActions.Add(LANVAREX.CharacterAction.ACTION_SNOWMAN_EARTHQUAKE_STAND);
		RegisterState(playerStates.ToArray(), playerActions.ToArray());
	}

	protected override void PlaySoundFromDamagedRoutine()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManDamage", false, 0f);
		base.PlaySoundFromDamagedRoutine();
	}

	protected override void DashAttackBegin()
	{
		// Resets the release count for the new grab before the base dash starts.
		holdingStartCounter = 0;
		if ((bool)UnitySingleton<InGamePlayManager>.instance.GetPlayer && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0)
		{
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.isDamagedSwitch = false;
		}
		base.DashAttackBegin();
	}

	/// <summary>
	/// When the dash-in clip ends without a counter, it hides the prompt, releases a living,
	/// non-resurrecting player from the hold pose and ends the dash.
	/// </summary>
	protected override void DashBeginAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		if (!CounterAttackSuccesConfirm())
		{
			if ((bool)GETPushButton)
			{
				GETPushButton.SetActive(false);
			}
			if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth > 0 && !UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState)
			{
				PCHoldEndAction();
			}
			DashAttackEnd();
		}
	}

	/// <summary>
	/// After the base end, the moving earthquake accepts damage and plays its quake action here.
	/// Otherwise, a player still playing Hold is released. Nothing happens if the player is gone.
	/// </summary>
	protected override void DashAttackEnd()
	{
		base.DashAttackEnd();
		if (!(UnitySingleton<InGamePlayManager>.instance.GetPlayer == null))
		{
			if (currentSnowmanState == LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE)
			{
				isDamageAccept = true;
				Action(LANVAREX.CharacterAction.ACTION_SNOWMAN_EARTHQUAKE, EarthQuakeComplete, EarthQuakeTrigger);
			}
			else if (TK2DHelper.IsPlaying(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "Hold"))
			{
				PCHoldEndAction();
			}
		}
	}

	/// <summary>
	/// The base custom end event is skipped for the moving earthquake, whose ending is the quake
	/// action started in DashAttackEnd.
	/// </summary>
	protected override void DashAttackEndCustomEvent()
	{
		if (currentSnowmanState != LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE)
		{
			base.DashAttackEndCustomEvent();
		}
	}

	/// <summary>
	/// Completion of the dash-out also tears down grab state and starts the revert.
	/// </summary>
	protected override void DashEndAttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		base.DashEndAttackComplete(arg1, arg2);
		SnowManHoldEndAction();
	}

	/// <summary>
	/// Returns true and runs the grab teardown when the base reports a counter; otherwise it has no
	/// side effects.
	/// </summary>
	private bool CounterAttackSuccesConfirm()
	{
		if (GETIsCounterAttackSuccess)
		{
			if ((bool)GETPushButton)
			{
				GETPushButton.SetActive(false);
			}
			SnowManHoldEndAction();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shared grab teardown. It clears lock-on effects, the hold flag and the release count,
	/// reverts only if the player still has health, and clears the global dash flag.
	/// </summary>
	private void SnowManHoldEndAction()
	{
		UnitySingleton<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
		GETIsHoldSuccess = false;
		holdingStartCounter = 0;
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo.GetHealth > 0)
		{
			SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed, true);
		}
		UnitySingleton<InGamePlayManager>.instance.GETIsDashAttackState = false;
	}

	private void PCHoldEndAction()
	{
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationEnd();
	}

	protected override void SummonNPCTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		base.SummonNPCTrigger(arg1, arg2, arg3);
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManVoice01", false, 0f);
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManEarthQuake", false, 0f);
		PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
	}

	/// <summary>
	/// Each call moves the current grab one step closer to the early release checked in Update.
	/// </summary>
	private void HoldingCounter()
	{
		holdingStartCounter++;
	}

	/// <summary>
	/// Checks the direct children of the NPC group and calls SetSnowBallMustDie on each active one
	/// named SnowBall.
	/// </summary>
	private void AllSnowBallDestroy()
	{
		if (!(Singleton<LANVAREX.Groups>.instance.GETNPCGroup == null))
		{
			int childCount = Singleton<LANVAREX.Groups>.instance.GETNPCGroup.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Transform child = Singleton<LANVAREX.Groups>.instance.GETNPCGroup.transform.GetChild(i);
				if (!(child == null))
				{
					GameObject gameObject = child.gameObject;
					if (!(gameObject == null) && gameObject.name == "SnowBall" && !(gameObject == null) && gameObject.activeSelf)
					{
						UtilManager.CallFunctionFromTarget(gameObject, "SetSnowBallMustDie");
					}
				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		// Player death is handled once per death: the latch blocks repeats until resurrection
		// starts.
		if (!isPCDie && UnitySingleton<InGamePlayManager>.instance.GetPlayerInfo.GetHealth <= 0 && !UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState)
		{
			isPCDie = true;
			PCDieHoldEndEvent();
			return;
		}
		if (isPCDie)
		{
			if (PCResullectionState())
			{
				isPCDie = false;
			}
			return;
		}
		// Everything below runs only during a grab.
		if (!GETIsHoldSuccess)
		{
			return;
		}
		// A counter ends the grab without another tick; release and revert come from the counter
		// path.
		if (GETIsCounterAttackSuccess)
		{
			GETIsHoldSuccess = false;
			return;
		}
		// Grab ends after HOLDING_MAX_COUNT damage ticks.
		if (holdingCounter == HOLDING_MAX_COUNT)
		{
			// The tick count resets so the next grab starts from zero.
			holdingCounter = 0;
			if ((bool)GETPushButton && GETPushButton.activeSelf)
			{
				GETPushButton.SetActive(false);
			}
			PCHoldEndAction();
			DashAttackEnd();
			GETIsHoldSuccess = false;
		}
		else if (holdingStartCounter >= holdingReleaseCounter)
		{
			// Early release once holdingStartCounter reaches holdingReleaseCounter; both counters
			// reset.
			holdingStartCounter = 0;
			holdingCounter = 0;
			if ((bool)GETPushButton && GETPushButton.activeSelf)
			{
				GETPushButton.SetActive(false);
			}
			PCHoldEndAction();
			DashAttackEnd();
			GETIsHoldSuccess = false;
		}
		else if (Time.time - GETHoldingStartTime > holdingTime)
		{
			// Example: with holdingTime 1 and a grab starting at t = 10, ticks land just after t =
			// 11 and t = 12 with indices 1 and 2. The next Update sees holdingCounter 2 and ends
			// the grab.
			holdingCounter++;
			GETCurrentBossAttackIndex = holdingCounter;
			GETHoldingStartTime = Time.time;
			UnitySingleton<InGamePlayManager>.instance.GETCamera.CameraShakeStart(LANVAREX.CameraShakeType.Roll, false);
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.ShowDamageTexture();
			// Damage for each tick is read from the stat table at that tick's index.
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationBegin(Vector3.zero, false, GETStatInfo.GETAttackDamage(holdingCounter));
		}
	}

	/// <summary>
	/// Releases the player. During a dash, the boss first plays its dash-end action, and the
	/// cleanup runs on completion: it clears the hold, hides the prompt, sets a fixed sprite and
	/// stops coroutines and invokes. During either earthquake, the same cleanup runs at once.
	/// </summary>
	private void PCDieHoldEndEvent()
	{
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.GetHealth <= 0)
		{
			PCHoldEndAction();
			if (currentSnowmanState != LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE && currentSnowmanState != LANVAREX.CharacterState.STATE_SNOWMAN_EARTHQUAKE_STAND)
			{
				Action(LANVAREX.CharacterAction.ACTION_BOSS_DASHATTACK_END, delegate
				{
					GETIsHoldSuccess = false;
					GETPushButton.SetActive(false);
					GETSprite.SetSprite(68);
					StopAllCoroutines();
					CancelInvoke();
				}, null);
			}
			else
			{
				GETIsHoldSuccess = false;
				GETPushButton.SetActive(false);
				GETSprite.SetSprite(68);
				StopAllCoroutines();
				CancelInvoke();
			}
		}
	}

	/// <summary>
	/// Returns true once the player is resurrecting. In a boss scene event, the sprite is reset as
	/// at the warning panel end; otherwise, the boss reverts with 2 and 1 in the delay and speed
	/// positions.
	/// </summary>
	private bool PCResullectionState()
	{
		if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsResullectionState)
		{
			if (UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent)
			{
				WarningPanelEndEventCall();
			}
			else
			{
				SetRevertStartPos(2f, 1f, true);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only tweens the boss horizontally; the quake action starts in DashAttackEnd while the moving
	/// earthquake state is set.
	/// </summary>
	private void EarthQuakeAttack()
	{
		Vector3 vector = Vector3.right * earthQuakeEndPos + Vector3.up * transform.position.y;
		NGUIHelper.SetTweenPosition(bossDashAttackTween, transform.position, vector, earthQuakeMoveSpeed);
	}

	private void EarthQuakeTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManVoice02", false, 0f);
		UnitySingleton<AudioManager>.instance.PlaySound("SnowManEarthQuake", false, 0f);
		PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
	}

	private void EarthQuakeComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(earthQuakeCompleteWaitTime, earthQuakeCompleteMoveSpeed, true);
	}

	private void EarthQuakeStandAttack()
	{
		Action(LANVAREX.CharacterAction.ACTION_SNOWMAN_EARTHQUAKE_STAND, EarthQuakeStandComplete, EarthQuakeStandTrigger);
	}

	/// <summary>
	/// Only frames whose eventInt is 1 act, and a player who is not grounded takes no damage from
	/// them.
	/// </summary>
	private void EarthQuakeStandTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		tk2dSpriteAnimationFrame frame = arg2.frames[arg3];
		if (frame.eventInt == 1)
		{
			if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.isGrounded)
			{
				UnitySingleton<InGamePlayManager>.instance.GetPlayer.TakeDamagedRwap(GETStatInfo.GETAttackDamage());
			}
			UnitySingleton<AudioManager>.instance.PlaySound("SnowManVoice02", false, 0f);
			UnitySingleton<AudioManager>.instance.PlaySound("SnowManEarthQuake", false, 0f);
			PlayBossCameraShake(LANVAREX.CameraShakeType.Vertical);
		}
	}

	private void EarthQuakeStandComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(earthQuakeStandCompleteWaitTime, earthQuakeStandCompleteMoveSpeed, true);
	}

	/// <summary>
	/// Marks the boss as reverting and stops damage acceptance, undoing the flag set for the moving
	/// earthquake.
	/// </summary>
	protected override void RevertCustomAction()
	{
		currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_REVERT;
		isDamageAccept = false;
	}

	/// <summary>
	/// Returns false even when the base reports success. On success, it releases a held player,
	/// hides the prompt and sets the hold flag, so Update reaches its counter branch.
	/// </summary>
	protected override bool CounterAttackSuccess()
	{
		if (base.CounterAttackSuccess())
		{
			currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_REVERT;
			if (UnitySingleton<InGamePlayManager>.instance.GetPlayer != null && (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETCurrentState == LANVAREX.CharacterState.STATE_HOLD || TK2DHelper.IsPlaying(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "Hold")))
			{
				PCHoldEndAction();
			}
			GETPushButton.SetActive(false);
			GETIsHoldSuccess = true;
		}
		return false;
	}

	protected override void ReceiveSuperAttackBegin()
	{
		// Marks the boss as reverting and blocks damage before the base super-attack handling
		// runs.
		isDamageAccept = false;
		currentSnowmanState = LANVAREX.CharacterState.STATE_BOSS_REVERT;
		base.ReceiveSuperAttackBegin();
	}

	protected override void DamagedCounterAnimationComplete()
	{
		// The base completion runs with a zero state machine delay.
		stateMachineDelay = 0f;
		base.DamagedCounterAnimationComplete();
	}

	/// <summary>
	/// Death also sends the die call to live snowballs and releases the player from any hold pose.
	/// </summary>
	protected override void DieEventStart()
	{
		base.DieEventStart();
		AllSnowBallDestroy();
		if ((bool)UnitySingleton<InGamePlayManager>.instance.GetPlayer)
		{
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.PlayHoldAnimationEnd();
		}
	}
}
