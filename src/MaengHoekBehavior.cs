/*
 * Runs a boss that picks among four attack patterns: thrown axes, a bouncing rolling dash, a
 * summon, and a special volley of pooled axes. RandomPatternTableSetup builds a weighted table
 * from the percentage fields, and AutoStateMachine reads the entry at patternCounter to start the
 * matching coroutine or action. Each step passes completion and frame-event callbacks to Action;
 * completions chain to the next step, and frame events throw axes or play sounds. Rolling,
 * DashAttackEnd and GroundState share rollingAngleSpeed and isRevertDashAttack. leftAxesList is
 * filled in BossGameStartAction and reused by SpecialThrowAxesTrigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class MaengHoekBehavior : BossBehavior
{
	/// <summary>
	/// These names are passed as strings to StartCoroutine and StopCoroutine, so each must match an
	/// IEnumerator method name on this object exactly.
	/// </summary>
	private const string ROLLING = "Rolling";
	private const string PLAY_THROW_FAIR_AXES_ATTACK = "PlayThrowFairAxesAttack";
	private const string PLAY_SUMMON_ATTACK = "PlaySummonNPC";

	/// <summary>
	/// When a throw frame's event text equals this, ThrowAxesAttackTrigger throws a right axe; any
	/// other text throws a left axe.
	/// </summary>
	private const string AXE_R = "AxeR";

	private const string ROLLING_ATTACK_END = "RollingAttackEnd";
	private const string GROUND_STATE = "GroundState";


	/// <summary>
	/// Each weight adds that many entries of its code (0 to 3) to the pattern table. For example,
	/// weights 3, 2, 1 and 0 give [0,0,0,1,1,2] before mixing.
	/// </summary>
	public int axesAttackPercentage;
	public int rollingAttackPercentage;
	public int summonNPCPercentage;

	/// <summary>
	/// Also gates the LeftAxe pool: at zero, no axes are preloaded and receiveSuperAttack skips
	/// hiding them.
	/// </summary>
	public int throwAxesPercentage;
	public float axeAttackDelay;
	public float axeAttackMoveSpeed = 4f;
	public float axeMoveSpeed = 15f;
	/// <summary>
	/// Fixed landing point for thrown axes, set once in LateInit.
	/// </summary>
	private Vector3 PcPosFromAxeAttack;


	/// <summary>
	/// Spin acceleration: each Rolling run adds or subtracts this times deltaTime from
	/// rollingAngleSpeed, so the spin keeps speeding up.
	/// </summary>
	public float rollingAttackAngleSpeed;
	public float rollingAttackKnockBack;
	public float bouncyFirstPower = 16f;
	public float bouncySecondPower = 13f;

	/// <summary>
	/// RollingAttackEnd climbs at rollingAttackYMoveSpeed only while y is at or below this value;
	/// above it, the boss only moves right.
	/// </summary>
	public float rollingAttackYMoveMax = 5.9f;
	public float rollingAttackXMoveSpeed = 20f;
	public float rollingAttackYMoveSpeed = 8f;
	public float rollingAttackStopTime = 0.125f;
	/// <summary>
	/// Degrees turned per frame. It rises while dashing, restarts from zero after DashAttackEnd,
	/// then falls so the spin reverses, and is reset to zero in GroundState and Initialize.
	/// </summary>
	private float rollingAngleSpeed;
	/// <summary>
	/// Height recorded when the dash begins; the bounce and landing checks all compare against it.
	/// </summary>
	private float rollingAttackBaseYPos;
	private bool isRevertDashAttack;
	public float rollingAttackSceneInMoveSpeed = 4f;

	public Transform throwAxesBeginPos;
	public Transform[] throwAxesEndPos;
	private float pcAndMaengHoekDistance;
	/// <summary>
	/// End-position set chosen once per special throw; every frame trigger of that animation uses
	/// it.
	/// </summary>
	private int nowSelectCount;

	/// <summary>
	/// Pool for the special throw: an inactive entry is free for reuse, and the pool grows when
	/// none are free.
	/// </summary>
	private List<GameObject> leftAxesList = new List<GameObject>();

	protected override void BossAppearanceEvent() 
	{
		// Kinematic during the entrance so forces and gravity do not move the body;
		// RollingComplete turns physics back on.
		rigidbody2D.isKinematic = true;

		base.BossAppearanceEvent();
	}

	protected override void BossAppearedInEvent ()
	{
		base.BossAppearedInEvent();

		// The entrance rolls in: the sound and spin start, then SetRevertStartPos moves the boss
		// with no delay at rollingAttackSceneInMoveSpeed. RevertCompleteInScene stops the spin.
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);

		StartCoroutine(ROLLING);

		SetRevertStartPos(0f, rollingAttackSceneInMoveSpeed);

		Action (CharacterAction.ACTION_BOSS_DASHATTACK_ING);

	}

	protected override void RevertCompleteInScene ()
	{
		// Rolling restarts itself by name, so this stop ends the loop. The next line clears the
		// tilt it left behind.
		StopCoroutine(ROLLING);

		transform.rotation = Quaternion.identity;

		rigidbody2D.velocity = Vector2.zero;

		UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

		// Starts the chain: dash-end animation, then RollingComplete, then idle, then
		// IdleAnimationComplete, then a howl whose frame event raises FinalBossPanelEvent.
		Action (CharacterAction.ACTION_BOSS_DASHATTACK_END, RollingComplete);
	}

	private void RollingComplete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		rigidbody2D.isKinematic = false;

		Action (CharacterAction.ACTION_BOSS_IDLE, IdleAnimationComplete);
	}

	private void IdleAnimationComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekHowling", false);

		Action (CharacterAction.ACTION_MAENGHOEK_HOWL, 
		        null, 
		        HowlAnimationTrigger);
	}

	/// <summary>
	/// Every frame event in the howl clip calls FinalBossPanelEvent.
	/// </summary>
	private void HowlAnimationTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		FinalBossPanelEvent();
	}

	protected override void CustomActionFromFinalBossPanel ()
	{
		Action (CharacterAction.ACTION_MAENGHOEK_IDLELOOP);
	}

	protected override void BossGameStartAction ()
	{
		base.BossGameStartAction ();

		// Preloads ten hidden LeftAxe objects, but only when the special throw can be chosen.
		if (throwAxesPercentage > 0) {
			leftAxesList.Clear();
			for (int i = 0; i < 10; i++) {
				GameObject obj = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.NpcStageFinalBossEffectPath + "LeftAxe");
				obj.SetActive(false);
				leftAxesList.Add(obj);
			}
		}
	}
	protected override void LateInit ()
	{
		base.LateInit();

		// Appends "_Leopard" to the summon name set by the base class.
		SUMMON += "_Leopard";

		// Keeps the current x and fixes y at 2.45.
		transform.position = Vector3.right * transform.position.x + Vector3.up * 2.45f;

		Vector3 pcStartPos = UnitySingleton<InGamePlayManager>.instance.GETPlayerStartPos;

		// Offsets the player start by -3 in x and -1 in y; a start of (0,-1) gives (-3,-2).
		PcPosFromAxeAttack = Vector3.right * (pcStartPos.x - 3f) + Vector3.up * (pcStartPos.y - 1f);

		transform.rotation = Quaternion.identity;
	}

	protected override void InitFsm() 
	{
		base.InitFsm();

		FSM.AddState (CharacterState.STATE_MAENGHOEK_SPECIAL_THROW_AXES, RootCharacterState(gameObject.AddComponent<MaengHoekSpecialThrowFairAxesAttackState>()));
		FSM.AddState (CharacterState.STATE_MAENGHOEK_HOWL, RootCharacterState(gameObject.AddComponent<MaengHoekHowlState>()));
		FSM.AddState (CharacterState.STATE_MAENGHOEK_THROWAXEATTACK, RootCharacterState(gameObject.AddComponent<MaengHoekThrowFairAxesAttackState>()));
		FSM.AddState (CharacterState.STATE_MAENGHOEK_IDLELOOP, RootCharacterState(gameObject.AddComponent<MaengHoekIdleLoopState>()));

		playerStates.Add(CharacterState.STATE_MAENGHOEK_SPECIAL_THROW_AXES);
		playerStates.Add(CharacterState.STATE_MAENGHOEK_HOWL);
		playerStates.Add(CharacterState.STATE_MAENGHOEK_THROWAXEATTACK);
		playerStates.Add(CharacterState.STATE_MAENGHOEK_IDLELOOP);

		playerActions.Add(CharacterAction.ACTION_MAENGHOEK_SPECIAL_THROW_AXES);
		playerActions.Add(CharacterAction.ACTION_MAENGHOEK_HOWL);
		playerActions.Add(CharacterAction.ACTION_MAENGHOEK_THROWAXEATTACK);
		playerActions.Add(CharacterAction.ACTION_MAENGHOEK_IDLELOOP);

		RegisterState(playerStates.ToArray(), playerActions.ToArray());
	}

	protected override void RandomPatternTableSetup()
	{
		base.RandomPatternTableSetup();

		// Example: weights 2, 1, 1 and 0 give [0,0,1,2]. PatternTableMixed is then called with 3,
		// the number of codes in use, and its result is appended. It is called with 4 when code 3
		// has weight.
		for (int i = 0; i < axesAttackPercentage; i++) {
			GETPatternList.Add(0);
		}

		for (int i = 0; i < rollingAttackPercentage; i++) {
			GETPatternList.Add(1);
		}

		for (int i = 0; i < summonNPCPercentage; i++) {
			GETPatternList.Add(2);
		}

		for (int i = 0; i < throwAxesPercentage; i++) {
			GETPatternList.Add(3);
		}

		if (throwAxesPercentage > 0) {
			GETPatternList.AddRange(PatternTableMixed(GETPatternList, 4));
		} else {
			GETPatternList.AddRange(PatternTableMixed(GETPatternList, 3));
		}
	}

	protected override void AutoStateMachine() 
	{
		base.AutoStateMachine ();

		// Any code outside 0 to 3 falls to default and behaves like the thrown-axes pattern.
		switch(GETPatternList[patternCounter])
		{
		case 0:		//Throw Axes Attack
			GETCurrentBossAttackIndex = 0;
			StartCoroutine(PLAY_THROW_FAIR_AXES_ATTACK);
			break;
		case 1:		//Dash Attack
			GETCurrentBossAttackIndex = 1;

			DashAttackBegin();
			// The Rolling spin runs alongside the whole bounce, dash and return, until GroundState
			// stops it.
			StartCoroutine(ROLLING);
			break;
		case 2:		//Summon Attack
			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekHowling");

			GETCurrentBossAttackIndex = 2;
			StartCoroutine(PLAY_SUMMON_ATTACK);
			break;
		case 3:
			GETCurrentBossAttackIndex = 3;

			SpecialThrowAxes ();

			break;

		default:	//Throw Axes Attack
			GETCurrentBossAttackIndex = 0;
			StartCoroutine(PLAY_THROW_FAIR_AXES_ATTACK);

			break;
		}
	}

	protected override void PlaySoundFromDamagedRoutine ()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekDamage");
	}

	private IEnumerator PlayThrowFairAxesAttack()
	{
		// Waits one frame before the voice and animation.
		yield return null;

		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekVoice01");

		// Each frame event throws one axe; when the clip completes, SetRevertStartPos starts the
		// return after axeAttackDelay.
		Action (CharacterAction.ACTION_MAENGHOEK_THROWAXEATTACK, ThrowAxesAttackComplete, ThrowAxesAttackTrigger);
	}

	private void ThrowAxesAttackTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekThrow");

		EffectDamageBase CreateAxe;

		if (arg2.frames[arg3].eventInfo == AXE_R) {
			CreateAxe = UnitySingleton<EffectManager>.instance.ShowDamageEffect("RightAxe", 
			                                                                    GetWeapon.position);

			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekThrowAxes");
		}else{
			CreateAxe = UnitySingleton<EffectManager>.instance.ShowDamageEffect("LeftAxe", 
			                                                                    GetWeapon.position);

		}

		// The flight coroutine runs on the axe's own component, so it is tied to the axe object
		// rather than to the boss.
		CreateAxe.StartCoroutine(AxeTranslate(CreateAxe));
	}
	private void ThrowAxesAttackComplete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(axeAttackDelay, axeAttackMoveSpeed);
	}

	/// <summary>
	/// Flies the axe toward PcPosFromAxeAttack at axeMoveSpeed units per second while spinning
	/// faster each frame. At 60 fps, the turn per frame grows by about 2 degrees, so after 30
	/// frames it turns about 60 degrees per frame. It returns to the pool once it is within 1 unit
	/// in x.
	/// </summary>
	private IEnumerator AxeTranslate (EffectDamageBase AxeBase)
	{
		AxeBase.SetDamage(GETStatInfo.GetAttack, true);
		AxeBase.transform.localEulerAngles = Vector3.forward * 45f;

		Transform axeTran = AxeBase.transform;

		float AxeAngleSpeed = 0f;

		// Holds the axe still while timeScale is zero, for example during the weapon's hit-stop.
		while(Time.timeScale <= 0f)
		{
			yield return null;
		}

		// Only the horizontal gap ends the flight.
		while (Mathf.Abs(axeTran.position.x - PcPosFromAxeAttack.x) >= 1f) 
		{
			while(Time.timeScale <= 0f)
			{
				yield return null;
			}

			yield return null;

			AxeAngleSpeed += 60f * Time.deltaTime * 2f;
			axeTran.Rotate(Vector3.forward, AxeAngleSpeed);

			Vector3 Start = axeTran.position;
			Vector3 End = Vector3.MoveTowards(Start, PcPosFromAxeAttack, axeMoveSpeed * Time.deltaTime);

			axeTran.position = End;
		}

		ResourceManager.HidePoolItem (axeTran.gameObject);
	}

	protected override void CustomActionFromDashBeginAttack ()
	{
		base.CustomActionFromDashBeginAttack();

		// Baseline height, recorded before any bounce moves the boss.
		rollingAttackBaseYPos = transform.position.y;

		Action(CharacterAction.ACTION_BOSS_DASHATTACK_BEGIN, DashBeginComplete);

		StartCoroutine("DashAttackPreBouncyAction");
	}

	private void DashBeginComplete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		Action (CharacterAction.ACTION_BOSS_DASHATTACK_ING);
	}

	/// <summary>
	/// Two upward knockbacks, bouncyFirstPower then bouncySecondPower, each followed by waiting for
	/// the rise and the fall, then the dash proper. The damage text stays hidden until
	/// RollingAttackEnd, CounterAttackSuccess or ReceiveSuperAttackBegin shows it again.
	/// </summary>
	private IEnumerator DashAttackPreBouncyAction ()
	{
		GetDisplayDamaged.GetText.enabled = false;

		yield return null;

		UtilManager.TakeKnockBack(this.gameObject, 
		                          KnockBackDir.KnockBack_Up, 0f, bouncyFirstPower);

		// Waits to rise above base + 0.5 first; the boss starts at the base height, which is
		// already below base + 0.05, so the fall check would pass at once.
		while (transform.position.y < rollingAttackBaseYPos + 0.5f) 
		{
			yield return null;
		}

		while (transform.position.y > rollingAttackBaseYPos + 0.05f) 
		{
			yield return null;
		}

		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingJump");

		UtilManager.TakeKnockBack(this.gameObject, 
		                          KnockBackDir.KnockBack_Up, 0f, bouncySecondPower);

		while (transform.position.y < rollingAttackBaseYPos + 0.5f) 
		{
			yield return null;
		}

		while (transform.position.y > rollingAttackBaseYPos + 0.05f) 
		{
			yield return null;
		}

		DashAttacking();
	}
	
	protected override void DashAttacking ()
	{
		// Starts the looping rolling sound before the base dash logic runs.
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);

		base.DashAttacking ();
	}

	protected override void SoundStopFromCounterAttack ()
	{
		UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
		UnitySingleton<AudioManager>.instance.StopSound("MaengHoekVoice02");
	}

	protected override void CustomActionFromDashIngAttack ()
	{
		// The base dash-ing step runs first, then the lock-on effect plays with the inherited
		// lock-on fields.
		base.CustomActionFromDashIngAttack();

		UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate(lockOnStartPos,
		                                                              lockOnEndPos,
		                                                              lockOnMoveVelocity,
		                                                              lockOnScaleVelocity,
		                                                              lockOnLiveTime
		                                                              );
	}

	protected override void DashAttackEnd ()
	{
		base.DashAttackEnd();

		// Clears the spin rate and flips the direction, so Rolling now turns the other way
		// starting from rest.
		rollingAngleSpeed = 0f;
		isRevertDashAttack = true;
		// Kinematic so the scripted movement in RollingAttackEnd is not fought by physics.
		rigidbody2D.isKinematic = true;

		StartCoroutine(ROLLING_ATTACK_END);
	}
	
	protected override void CustomActionFromDashEndAttack ()
	{
	}


	/// <summary>
	/// Each run spins for one frame and then starts a fresh copy by name, so only
	/// StopCoroutine(ROLLING) ends it. While paused, it stops the rolling sound and replays it once
	/// time resumes. Example: at 360 degrees per second and 60 fps, the turn per frame grows by 6
	/// degrees each frame.
	/// </summary>
	private IEnumerator Rolling ()
	{
		while (Time.timeScale <= 0f) {
			if (UnitySingleton<AudioManager>.instance.IsPlaying("MaengHoekRollingAttack"))
				UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
			yield return null;
		}

		if (! UnitySingleton<AudioManager>.instance.IsPlaying("MaengHoekRollingAttack"))
			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", false);

		if (isRevertDashAttack) {
			rollingAngleSpeed -= rollingAttackAngleSpeed * Time.deltaTime;
		} else {
			rollingAngleSpeed += rollingAttackAngleSpeed * Time.deltaTime;
		}


		transform.Rotate(Vector3.forward * rollingAngleSpeed);

		yield return null;

		StartCoroutine(ROLLING);
	}

	/// <summary>
	/// Moves the boss right, and up to rollingAttackYMoveMax, until x reaches
	/// gameStartPosInMainGame. It then lets physics drop the boss to within 0.2 of the base height
	/// before grounding. At 20 units per second and 60 fps, each step is about 0.33 units.
	/// </summary>
	private IEnumerator RollingAttackEnd ()
	{
		// The jump sound is skipped while the player is in the damaged state.
		if (!UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsDamagedSwitch) {
			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingJump");
		}

		// If the boss is already at or past the start x, the loop is skipped.
		while (transform.position.x < gameStartPosInMainGame) {
			if (transform.position.y <= rollingAttackYMoveMax) {
				transform.position += (Vector3.right * (rollingAttackXMoveSpeed * Time.deltaTime) + Vector3.up * (rollingAttackYMoveSpeed * Time.deltaTime));
			}
			else
			{
				transform.position += Vector3.right * (rollingAttackXMoveSpeed * Time.deltaTime);
			}

			yield return null;
		}
	
		// The next wait relies on the body falling once it is no longer kinematic.
		rigidbody2D.isKinematic = false;

		while (transform.position.y > rollingAttackBaseYPos + 0.2f) 
		{
			yield return null;
		}


		GetDisplayDamaged.GetText.enabled = true;



		GroundState();
	}

	/// <summary>
	/// Ends the rolling state: stops the spin, clears velocity and tilt, and snaps x to the start
	/// position to undo the last frame's overshoot. It then clears the revert flag so the next dash
	/// spins forward again, and starts the return.
	/// </summary>
	private void GroundState ()
	{
		StopCoroutine(ROLLING);

		rigidbody2D.velocity = Vector2.zero;

		transform.rotation = Quaternion.identity;

		rollingAngleSpeed = 0f;

		UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");

		Action (CharacterAction.ACTION_BOSS_DASHATTACK_END);

		transform.position = Vector3.right * gameStartPosInMainGame + Vector3.up * transform.position.y;

		isRevertDashAttack = false;

		SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
	}

	void SpecialThrowAxes ()
	{
		// Picks the end-position set by calling GetProbability with 0 and throwAxesEndPos.Length -
		// 1.
		nowSelectCount = MathHelper.GetProbability(0, throwAxesEndPos.Length - 1);

		pcAndMaengHoekDistance = throwAxesBeginPos.GetChild (0).position.x;

		Action (CharacterAction.ACTION_MAENGHOEK_SPECIAL_THROW_AXES, SpecialThrowAxesComplete, SpecialThrowAxesTrigger);
	}

	private void SpecialThrowAxesComplete (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		SetRevertStartPos(dashAttackRevertDelay, dashAttackRevertSpeed);
	}

	/// <summary>
	/// "BeginSound" plays the sounds and then also throws an axe; "EndSound" only stops the loop.
	/// Any other event just throws. eventInt is a 1-based child index into both the begin and end
	/// transforms, so eventInt 2 uses child 1. The target takes x from that end child and a fixed y
	/// of 2.
	/// </summary>
	private void SpecialThrowAxesTrigger (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if (arg2.frames[arg3].eventInfo == "BeginSound")
		{
			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekRollingAttack", true);
			UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekThrowAxes");
		}
		else if (arg2.frames[arg3].eventInfo == "EndSound")
		{
			UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
			return;
		}

		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekThrow");

		int index = arg2.frames[arg3].eventInt - 1;

		float AddedXPos = throwAxesEndPos[nowSelectCount].GetChild (index).position.x;
		float AddedYPos = 2f;

		GameObject inActiveAxe = null;

		// Takes the first inactive pooled axe. If all are active, the next branch loads a new one
		// at the begin position and adds it to the pool.
		for (int i = 0; i < leftAxesList.Count; i++) {
			if(!leftAxesList[i].activeSelf)
			{
				inActiveAxe = leftAxesList[i];
				break;
			}
		}

		if (inActiveAxe == null) {
			GameObject instantiateObj = UnitySingleton<ResourceManager>.instance.LoadPrefap(TK2DResourcesPath.NpcStageFinalBossEffectPath + "LeftAxe", null, throwAxesBeginPos.GetChild (index).position);
			leftAxesList.Add(instantiateObj);
			inActiveAxe = instantiateObj;
		}
		else
		{
			inActiveAxe.transform.position = throwAxesBeginPos.GetChild (index).position;
			inActiveAxe.gameObject.SetActive(true);
		}

		// Adds SpecialAxeBehavior the first time an axe is used, then reuses it.
		SpecialAxeBehavior specialAxeBehavior = inActiveAxe.GetComponent<SpecialAxeBehavior>();

		if(specialAxeBehavior == null)
		{
			specialAxeBehavior = inActiveAxe.gameObject.AddComponent<SpecialAxeBehavior>();
		}

		specialAxeBehavior.StartAction(inActiveAxe, Vector3.right * AddedXPos + Vector3.up * AddedYPos); 
	}

	protected override bool CounterAttackSuccess ()
	{
		UnitySingleton<AudioManager>.instance.PlaySound("MaengHoekDamage");

		// Shows the damage text again, since the bounce hid it.
		GetDisplayDamaged.GetText.enabled = true;

		return base.CounterAttackSuccess();
	}

	protected override void ReceiveSuperAttackBegin ()
	{
		GetDisplayDamaged.GetText.enabled = true;

		base.ReceiveSuperAttackBegin();
	}

	protected override void Initialize ()
	{
		transform.rotation = Quaternion.identity;

		rigidbody2D.velocity = Vector2.zero;

		rollingAngleSpeed = 0f;

		base.Initialize();
	}

	protected override void receiveSuperAttack (Color changeColor)
	{
		base.receiveSuperAttack(changeColor);

		// Hides every active pooled axe, skipping null entries.
		if (throwAxesPercentage > 0) {
			for (int i = 0; i < leftAxesList.Count; i++) {
				if (leftAxesList[i] != null && leftAxesList[i].activeSelf) {
					leftAxesList[i].SetActive(false);
				}
			}
		}

		UnitySingleton<AudioManager>.instance.StopSound("MaengHoekRollingAttack");
	}

	protected override void DieEventStart ()
	{
		// Before the base death runs, each active monster with an NPCBehavior is sent TakeDamaged
		// with 100000.
		List<PoolItem> activeMonsters = UnitySingleton<MonsterMananger>.instance.GetActiveMonsterList();

		if (activeMonsters != null) {
			for (int i = 0; i < activeMonsters.Count; i++) {
				if (activeMonsters[i].gameObject != null) {
					NPCBehavior npcBehavior = activeMonsters[i].GetComponent<NPCBehavior>();

					if (npcBehavior != null) {
						UtilManager.CallFunctionFromTarget(npcBehavior.gameObject, "TakeDamaged", 100000);
					}
				}
			}
		}

		base.DieEventStart();
	}
}
