/*
 * Final boss behaviour that adds shield, long (drill), short and two-step missile attack states to
 * the base boss state machine. For its intro it spawns a box prop and moves it and the boss into
 * place. After 2 s and then 1 s timers it runs a dash whose frame events call the boxes' destroy
 * event, then laughs and shows the final boss panel. During play, AutoStateMachine reads the
 * pattern id at patternCounter from a table weighted by the public percentages and starts one
 * attack. The drill, missile and shield attacks finish with SetRevertStartPos, each with its own
 * delay and speed. Shield projectiles come from the pooled shieldList and move left by themselves
 * through HwaungSheildBehavior.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using LANVAREX;

//-------------------------------------------------------------------------------
// 최종보스 화웅
//-------------------------------------------------------------------------------
public class HwaungBehavior : BossBehavior 
{
	//------------------------------------------------------
	#region BossSpriteAction - TagName
	const string COUNTER_ATTACK				= "CounterAttack";
	/// <summary>
	/// LOCK_ON is matched as a substring of attach point names, not as a frame event tag.
	/// </summary>
	const string LOCK_ON					= "LockOn";
	const string FIRE_MESILE				= "FireMesile";
	/// <summary>
	/// These four strings are method names passed to StartCoroutine or Invoke, so renaming
	/// MesileAttackEnd, DrillAttack, MoveDashAttackEventStart or AfterBossAppearedInEvent without
	/// them breaks those calls silently.
	/// </summary>
	const string MESILE_ATTACK_END			= "MesileAttackEnd";
	const string DRILL_ATTACK				= "DrillAttack";
	const string MOVE_DASH_ATTACK_EVENT_START = "MoveDashAttackEventStart";
	const string AFTER_BOSS_APPEARED_IN_EVENT = "AfterBossAppearedInEvent";
	const string BOSS_FIELD					= "BossField";
	const string STAGE1_BOXES				= "Stage1_Boxes";
	const string HWAUNG_MESILE_ATTACK		= "HwaUng_MesileAttack";
	#endregion

	//------------------------------------------------------
	#region 화웅 Attack관련
	//------------------------------------------------------
	public int dashAttackPercentage				= 0;
	/// <summary>
	/// Each percentage is the number of copies of that attack's pattern id (dash 0, drill 1,
	/// missile 2, shield 3) put into the pattern table. Zero leaves the attack out. A positive
	/// shield value also makes BossGameStartAction build the shield pool.
	/// </summary>
	public int drillAttackPercentage			= 0;
	public int mesileAttackPercentage			= 0;
	public int shieldAttackPercentage			= 0;

	private float dashAttackEndDistance			= 0F;
	/// <summary>
	/// LateInit sets this to the x of the first PC-group child plus 2.5. DashAttackingUpdate
	/// measures the dash's sound and attack checkpoints from it.
	/// </summary>
	private float bossDashAttackStartPos		= 0F;

	/// <summary>
	/// This is the offset past bossDashAttackStartPos where the dash turns into the short attack.
	/// The sounds fire 3 and 2 units before that point.
	/// </summary>
	private float dashAttackRunStop				= 2f;

	public float drillAttackDelay				= 0.1f;
	public float drillAttackMoveSpeed			= 2f;

	public float mesileSpeed					= 10f;
	public float mesileAttackDelay				= 0.1f;
	public float mesileAttackMoveSpeed			= 2f;
	public float shieldAttackDelay				= 0;
	public float shieldAttackMoveSpeed			= 0;
	/// <summary>
	/// The missile spawns 1.0 to the left of and 0.35 below the boss position.
	/// </summary>
	private float mesilePosX					= 1.0f;
	private float mesilePosY					= 0.35f;

	//------------------------------------------------------
	public float boxesFirstStartPosY			= 2.45F;
	/// <summary>
	/// The box prop spawns at the boss's x and at height 2.45, then this x is passed to
	/// MoveEndPositionFromScene as its end point.
	/// </summary>
	public float boxesAppearencePosX			= 8F;
	//------------------------------------------------------
	public float shortAttackMoveSetTime			= 0F;
	/// <summary>
	/// Only the x values of these two positions are used, by the intro dash tween; y is taken from
	/// the boss.
	/// </summary>
	public Vector3 shortAttackBeginPos			= Vector3.zero;
	public Vector3 shortAttackEndPos			= Vector3.zero;
	//------------------------------------------------------
	GameObject		boxes						= null;

	public float shieldMoveSpeed =20;
	/// <summary>
	/// This is a pool of shield objects. Inactive entries are reused first, and ShieldAttackTrigger
	/// appends a new one when every entry is active.
	/// </summary>
	List<GameObject> shieldList = new List<GameObject>();
	#endregion
	//------------------------------------------------------
	protected override void LateInit() {
		base.LateInit();

		// For example, a first child at x -4 gives a dash reference x of -1.5.
		bossDashAttackStartPos			= Singleton<Groups>.instance.GETPCGroup.transform.GetChild( 0 ).position.x;
		bossDashAttackStartPos		   += 2.5f;
	}
	//------------------------------------------------------
	protected override void InitFsm() {
		base.InitFsm();

		// Each attack state is a component added to the boss's own GameObject. The five states and
		// five actions are added in matching order before both arrays go to RegisterState.
		FSM.AddState( CharacterState.STATE_HWAUNG_SHIELD, RootCharacterState( gameObject.AddComponent<HwawungShieldAttack>() ) );
		FSM.AddState( CharacterState.STATE_HWAUNG_LONGATTACK, RootCharacterState( gameObject.AddComponent<HwawungLongAttack>() ) );
		FSM.AddState( CharacterState.STATE_HWAUNG_SHORTATTACK, RootCharacterState( gameObject.AddComponent<HwawungShortAttack>() ) );
		FSM.AddState( CharacterState.STATE_HWAUNG_MESILEATTACKBEGIN, RootCharacterState( gameObject.AddComponent<HwawungMesileAttackStart>() ) );
		FSM.AddState( CharacterState.STATE_HWAUNG_MESILEATTACKEND, RootCharacterState( gameObject.AddComponent<HwawungMesileAttackEnd>() ) );

		playerStates.Add( CharacterState.STATE_HWAUNG_SHIELD );
		playerStates.Add( CharacterState.STATE_HWAUNG_LONGATTACK );
		playerStates.Add( CharacterState.STATE_HWAUNG_SHORTATTACK );
		playerStates.Add( CharacterState.STATE_HWAUNG_MESILEATTACKBEGIN );
		playerStates.Add( CharacterState.STATE_HWAUNG_MESILEATTACKEND );

		playerActions.Add( CharacterAction.ACTION_HWAUNG_SHIELD );
		playerActions.Add( CharacterAction.ACTION_HWAUNG_LONGATTACK );
		playerActions.Add( CharacterAction.ACTION_HWAUNG_SHORTATTACK );
		playerActions.Add( CharacterAction.ACTION_HWAUNG_MESILEATTACKBEGIN );
		playerActions.Add( CharacterAction.ACTION_HWAUNG_MESILEATTACKEND );

		RegisterState( playerStates.ToArray(), playerActions.ToArray() );
	}
	//------------------------------------------------------
	protected override void BossAppearanceEvent() 
	{
		base.BossAppearanceEvent ();

		//----------------------------------------------------------------
		boxes			   = UnitySingleton<ResourceManager>.instance.LoadPrefap( TK2DResourcesPath.EventPath +STAGE1_BOXES );
		// This places the boxes at the boss's x and at height boxesFirstStartPosY, with z 0.
		boxes.transform.position	=	Vector3.right * transform.position.x + Vector3.up * boxesFirstStartPosY;
	}
	//------------------------------------------------------
	protected override void BossMoveEventFromScene() {
		//----------------------------------------------------------------
		MoveTargetSetting( boxes.transform );
		// The move target is pointed at the boxes before the base call. BossAppearedInEvent later
		// points it back at the boss's own transform.
		MoveEndPositionFromScene( boxesAppearencePosX );

		base.BossMoveEventFromScene();
	}
	//------------------------------------------------------
	protected override void BossAppearedInEvent() {
		base.BossAppearedInEvent();

		MoveTargetSetting( transform );
		MoveEndPositionFromScene( gameStartPosInMainGame );
		//----------------------------------------------------------------
		Invoke( AFTER_BOSS_APPEARED_IN_EVENT , 2 );
	}
	/// <summary>
	/// This adds a further 1 s, so the intro dash starts 3 s after BossAppearedInEvent.
	/// </summary>
	void AfterBossAppearedInEvent() {
		Invoke( MOVE_DASH_ATTACK_EVENT_START , 1 );
	}
	//---------------
	void MoveDashAttackEventStart() {
		// This cancels any other pending call of this method so the intro dash starts only once.
		CancelInvoke( MOVE_DASH_ATTACK_EVENT_START );

		//---------------
		BossDashAttackEventStart();
		
		//----------------------------------------------------------------
		Vector3 startPosition	   = Vector3.right * shortAttackBeginPos.x + Vector3.up * transform.position.y;
		Vector3 endPosition		   = Vector3.right * shortAttackEndPos	  .x + Vector3.up * transform.position.y;
		
		// The boss is tweened along x from shortAttackBeginPos.x to shortAttackEndPos.x at its
		// current height over dashAttackMoveSetTime.
		NGUIHelper.SetTweenPosition( bossDashAttackTween, startPosition, endPosition, dashAttackMoveSetTime );
	}
	protected override void DashAttackEnd() {
		// While the boss scene event is running, the base dash-end handling is skipped.
		if(UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent)
			return;

		base.DashAttackEnd ();
	}
	//------------------------------------------------------
	void BossDashAttackEventStart() {
		Action( CharacterAction.ACTION_HWAUNG_SHORTATTACK , BossDashAttackEventComplete , BossDashAttackEventTrigger );
	}
	//------------------------------------------------------
	void BossDashAttackEventTrigger ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 , int arg3 ) {
			// This runs on every frame event of the short attack clip. While the boxes object
			// still exists, each event calls its EventBox destroy event.
			if(boxes)
				boxes.GetComponent<EventBox>().CollisionDestroyEvent();
	}
	void BossDashAttackEventComplete( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 ) {
		// When the intro dash clip completes, the laugh sound, the final boss panel and the idle
		// action follow.
		BossSmileEventStart();
	}
	//------------------------------------------------------
	void BossSmileEventStart() {
		UnitySingleton<AudioManager>.instance.PlaySound("HwaUngLaugh",false);

		FinalBossPanelEvent();

		Action( CharacterAction.ACTION_BOSS_IDLE );
	}
	//------------------------------------------------------
	public override void BossPanelEventComplete() {
		// After the base handling, the boss's x at this moment is stored in
		// gameStartPosInMainGame.
		base.BossPanelEventComplete();

		//----------------------------------------------------------------
		gameStartPosInMainGame		   = transform.position.x;
	}
	//------------------------------------------------------
	protected override void BossGameStartAction() {
		base.BossGameStartAction();

		// The pool is built only when shield attacks can be picked. Ten inactive shields are
		// preloaded, and ShieldAttackTrigger grows the list if all of them are active.
		if(shieldAttackPercentage>0)
		{
			shieldList.Clear();

			for( int i=0; i<10; i++ ) {
				GameObject shield	= UnitySingleton<ResourceManager>.instance.LoadPrefap( TK2DResourcesPath.NpcStageFinalBossEffectPath+"Hwaung_Shield" );
				shield.SetActive(false);
				shieldList.Add( shield );
			}
		}
	}
	//------------------------------------------------------
	//-----------------------
	protected override void RandomPatternTableSetup() {
		// These loops add each id once per percentage point. For example, dash 2, drill 1, missile
		// 1 and shield 0 add [0,0,1,2]. PatternTableMixed then gets the list with 4 when shields
		// are in use and 3 otherwise, and its result is appended to the same list.
		base.RandomPatternTableSetup();
		for( int i=0; i<dashAttackPercentage; i++ ) {
			GETPatternList.Add( 0 );
		}
		
		for( int i=0; i<drillAttackPercentage; i++ ) {
			GETPatternList.Add( 1 );
		}

		for( int i=0; i<mesileAttackPercentage; i++ ) {
			GETPatternList.Add( 2 );
		}

		for( int i=0; i<shieldAttackPercentage; i++ ) {
			GETPatternList.Add( 3 );
		}

		if(shieldAttackPercentage>0)
		{
			GETPatternList.AddRange( PatternTableMixed( GETPatternList, 4 ) );
		}
		else
		{
			GETPatternList.AddRange( PatternTableMixed( GETPatternList, 3 ) );
		}
	}
	//------------------------------------------------------
	protected override void AutoStateMachine() {
		base.AutoStateMachine();
		
		// Any id outside 0–3 falls back to the dash. GETCurrentBossAttackIndex does not equal the
		// pattern id: dash sets 1, drill 0, missile 2 and shield 3.
		switch( GETPatternList[ patternCounter ] ) {
		case 0:
			{
				GETCurrentBossAttackIndex	= 1;
				DashAttackBegin();
				
				break;
			}
		case 1:
			{
				GETCurrentBossAttackIndex	= 0;
				// This starts the DrillAttack coroutine by name through the DRILL_ATTACK string.
				StartCoroutine( DRILL_ATTACK );
				
				break;
			}
		case 2:
			{
				UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice01",false);
				GETCurrentBossAttackIndex	= 2;
				// MesileAttackTrigger spawns the missile on its frame event, and
				// MesileAttackComplete chains into the end state.
				Action( CharacterAction.ACTION_HWAUNG_MESILEATTACKBEGIN , MesileAttackComplete, MesileAttackTrigger );
				break;
			}
		case 3:
			{
				//이름이 헷갈림 - _-a 화웅은 역공을 Counter가 아니라 Shield로 사용하는듯 
				UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice01",false);
				GETCurrentBossAttackIndex	= 3;
				// In this code, the shield pattern is the boss's counter-style attack; it plays
				// the voice and then fires the shield projectile.
				ShieldAttack();
				break;
			}
		default:
			{
				GETCurrentBossAttackIndex	= 1;
				DashAttackBegin();
				break;
			}
		}
	}
	//-----------------------
	#region 보스 데미지/앤방어
	protected override void PlayDamaged( DamageType type ) 
	{
		UnitySingleton<AudioManager>.instance.PlaySound("HwaUngDamage",false);
		base.PlayDamaged( type );
	}
	protected override void SoundStopFromCounterAttack ()
	{
		UnitySingleton<AudioManager>.instance.StopSound("HwaungDrillAttack");
		UnitySingleton<AudioManager>.instance.StopSound("HwaUngVoice02");
	}
	#endregion
	//-----------------------
	IEnumerator DrillAttack() {
		// The coroutine waits one frame before the lock-on effect, the two sounds and the long
		// attack start.
		yield return null;

		UnitySingleton<LockOnEffectInfo>.instance.LockOnPlayTranslate( lockOnStartPos, lockOnEndPos, lockOnMoveVelocity, lockOnScaleVelocity, lockOnLiveTime );
		UnitySingleton<AudioManager>.instance.PlaySound("HwaungDrillAttack",false);
		UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice02",false);

		Action( CharacterAction.ACTION_HWAUNG_LONGATTACK , DrillAttackComplete );
	}
	void DrillAttackComplete ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 ) {
		// If DieConfirm returns true, no return move is started.
		if(DieConfirm())
			return;
		//--------------
		SetRevertStartPos ( drillAttackDelay, drillAttackMoveSpeed );
	}
	//-----------------------
	protected override void DashAttackingUpdate() {
		base.DashAttackingUpdate();
		
		// The checks run only once x reaches bossDashAttackStartPos + dashAttackEndDistance. With
		// a start of 1.0 and dashAttackRunStop 2, the checkpoint is 3.0. At x ≤ 6 the sword sound
		// plays, at x ≤ 5 the voice plays, and at x ≤ 3 the short attack begins. Each check
		// repeats on every update in which it holds.
		if(transform.position.x >= (bossDashAttackStartPos + dashAttackEndDistance)) {
			
			float Checkpoint					= bossDashAttackStartPos + dashAttackRunStop;

			if(transform.position.x <= (Checkpoint+3)) {
				UnitySingleton<AudioManager>.instance.PlaySound("Sword04",false);
			}
			
			if(transform.position.x <= (Checkpoint+2)) {
				UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice01",false);
			}
			
			if(transform.position.x <= (Checkpoint)) {
				Action ( CharacterAction.ACTION_HWAUNG_SHORTATTACK );
			}
		}
	}
	protected override void CustomActionFromDashEndAttack ()
	{
		base.CustomActionFromDashEndAttack ();

	}
	//------------
	//-----------------------
	void MesileAttackTrigger ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 , int arg3 ) {
		// Only the FIRE_MESILE frame spawns a missile. It is placed left of and below the boss,
		// carries the boss's attack damage and is knocked left at mesileSpeed.
		if(arg2.frames[arg3].eventInfo == FIRE_MESILE) {

			EffectDamageBase effectDamage	= UnitySingleton<EffectManager>.instance.ShowDamageEffect( "Hwaung_MesileAttack" , new Vector3(transform.position.x - mesilePosX , transform.position.y - mesilePosY, 0) , 1.0f , false );
			effectDamage.SetDamage			( GETStatInfo.GETAttackDamage() );

			UtilManager.TakeKnockBack(effectDamage.gameObject,KnockBackDir.KnockBack_Left,mesileSpeed,0);

			UnitySingleton<AudioManager>.instance.PlaySound("HwaungMesileAttack",false);
		}
	}
	void MesileAttackComplete ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 ) {
		// MesileAttackEnd runs the end action, waits 0.2 s, then reverts and starts the return
		// move with the missile delay and speed.
		StartCoroutine( MESILE_ATTACK_END );
	}
	IEnumerator MesileAttackEnd() {
		Action( CharacterAction.ACTION_HWAUNG_MESILEATTACKEND );

		//----------------------------------------------------------------
		yield return new WaitForSeconds( 0.2f );

		Action( CharacterAction.ACTION_BOSS_REVERT );

		SetRevertStartPos ( mesileAttackDelay, mesileAttackMoveSpeed );
	}

	//--------------
	//-----------------------
	protected override void CounterDamagedAnimationTrigger ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 , int arg3 ) {
		// The base handling runs first. On the COUNTER_ATTACK frame, the first attach point whose
		// name contains LOCK_ON applies counterAttackDamaged to this boss and shows a punch effect
		// there. If no name matches, nothing further happens.
		base.CounterDamagedAnimationTrigger ( arg1 , arg2 , arg3 );

		if(arg2.frames[arg3].eventInfo == COUNTER_ATTACK) {
			tk2dSpriteAttachPoint sprite	= GetComponent<tk2dSpriteAttachPoint>();
			
			for( int i=0, count=sprite.attachPoints.Count; i<count; i++ ) {
				if( sprite.attachPoints[ i ].name.Contains( LOCK_ON ) ) {
					CounterAttackSuccessDamage();
					UnitySingleton<EffectManager>.instance.ShowEffect( "Public_Punch" , sprite.attachPoints[ i ].transform.position	 , 1.0f );

					break;
				}
			}
		}
	}
	private void ShieldAttack()
	{
		// ShieldAttackTrigger fires a shield on the clip's frame events, and ShieldAttackComplete
		// starts the return move.
		Action(CharacterAction.ACTION_HWAUNG_SHIELD , ShieldAttackComplete , ShieldAttackTrigger);
	}
	/// <summary>
	/// This return move uses the shield delay and speed, which are 0 unless set in the inspector.
	/// </summary>
	private void ShieldAttackComplete( tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		//--------------
		SetRevertStartPos ( shieldAttackDelay, shieldAttackMoveSpeed );

	}
	private void ShieldAttackTrigger ( tk2dSpriteAnimator arg1 , tk2dSpriteAnimationClip arg2 , int arg3 ) {
	
		UnitySingleton<AudioManager>.instance.PlaySound("HwaungMesileAttack",false);
		UnitySingleton<AudioManager>.instance.PlaySound("Rocket_Launch");

	
		// A result of 0 selects the "Shield" attach point, and any other value selects "Shield1".
		// If the list is empty or the chosen name is absent, the shield starts at the boss
		// position.
		int probabilityValue	=  MathHelper.GetProbability (0,1);
		Vector3 shieldPos = transform.position;

		List<Transform>attachpointList = GetComponent<tk2dSpriteAttachPoint>().attachPoints;
		if(attachpointList!=null && attachpointList.Count>0){
			for(int i = 0 ; i<attachpointList.Count;i++)
			{
				if(probabilityValue==0){
					if(attachpointList[i].name=="Shield")
					{
						shieldPos =attachpointList[i].position;
						break;
					}
				}else{
					if(attachpointList[i].name=="Shield1")
					{
						shieldPos =attachpointList[i].position;
						break;
					}
				}
			}
		}

		GameObject shield		= null;
		// The first inactive pooled shield is reused. If all are active or the pool is empty, a
		// new one is loaded at shieldPos and added to the pool.
		for( int i=0; i<shieldList.Count; i++ ) {
			if(!shieldList[i].activeSelf)
			{
				shield	= shieldList[i];
				break;
			}
		}

		if(shield == null)
		{
			GameObject shield2		= UnitySingleton<ResourceManager>.instance.LoadPrefap( TK2DResourcesPath.NpcStageFinalBossEffectPath+"Hwaung_Shield", null, shieldPos );
			shieldList.Add( shield2 );
			shield = shield2;
		}
		else 
		{
			shield.transform.position = shieldPos;
		}
		shield.SetActive(true);
		if(shield)
		{
			// Every activation resets the damage to the current attack damage and restarts
			// movement at shieldMoveSpeed. The mover component is added on first use.
			shield.GetComponent<EffectDamageBase>().SetDamage(GETStatInfo.GETAttackDamage());
			HwaungSheildBehavior hwaungShield =shield.GetComponent<HwaungSheildBehavior>();
			if(hwaungShield == null)
				hwaungShield = shield.AddComponent<HwaungSheildBehavior>();
			hwaungShield.SetShield(shieldMoveSpeed);
		}

	}

	private void CounterAttackSuccessDamage() {
		// This applies counterAttackDamaged to this boss itself.
		TakeDamaged ( counterAttackDamaged );
	}
	protected override bool CounterAttackSuccess() {
		// The damage sound plays before the base check, whatever that check returns.
		UnitySingleton<AudioManager>.instance.PlaySound("HwaUngDamage",false);
		return base.CounterAttackSuccess();
	} 
	//---------------
	protected override void DieEventStart() {
		//============================================================================
		base.DieEventStart ();
	}
}



/// <summary>
/// 화웅 보스 방패소환...
/// </summary>
public class HwaungSheildBehavior : MonoBehaviour 
{
	bool isMove = false;
	public float moveSpeed = 0;
	
	void OnDisable()
	{
		// Deactivation stops the movement, so a reused pooled shield stays still until SetShield
		// runs again.
		isMove = false;
		
    }
 	public  void SetShield(float speed)
	{
	
		moveSpeed = speed;
		isMove = true;
	}
	void Update () 
    {
		// The shield moves left at moveSpeed units per second and pauses while the play manager
		// reports the super attack state.
		if(gameObject.activeSelf && isMove && !UnitySingleton<InGamePlayManager>.instance.GETIsSuperAttackState)
        {
            transform.position += (Vector3.left * moveSpeed * Time.deltaTime);
        }
    }
}

//화웅 방패공격
public class HwawungShieldAttack : CharacterStateRoot 
{
	//------------------------------------------------------
	public override void OnEnter ( Action callback ) {
		base.OnEnter ( callback );
		TK2DHelper.PlayAnimation ( gameObject , "Shield" );
	}
	//------------------------------------------------------
	public override void OnLeave ( Action callback ) {
		base.OnLeave ( callback );
	}
}

//화웅 롱어택!
public class HwawungLongAttack : CharacterStateRoot 
{
	//------------------------------------------------------
	public override void OnEnter ( Action callback ) {
		base.OnEnter ( callback );
		TK2DHelper.PlayAnimation ( gameObject , "LongAttack" );
	}	
	//------------------------------------------------------
	public override void OnLeave ( Action callback ) {
		base.OnLeave ( callback );
	}
}

//화웅 숏어택!
public class HwawungShortAttack : CharacterStateRoot 
{
	//------------------------------------------------------
	public override void OnEnter ( Action callback ) {
		// Every entry plays the sword and voice sounds along with the animation, on top of any
		// that DashAttackingUpdate has already played.
		base.OnEnter ( callback );
		UnitySingleton<AudioManager>.instance.PlaySound("Sword04",false);
		UnitySingleton<AudioManager>.instance.PlaySound("HwaUngVoice01",false);
		TK2DHelper.PlayAnimation ( gameObject , "ShortAttack" );
	}
	//------------------------------------------------------
	public override void OnLeave ( Action callback ) {
		base.OnLeave ( callback );
	}
}

//화웅 미사일 등장
public class HwawungMesileAttackStart : CharacterStateRoot 
{
	//------------------------------------------------------
	public override void OnEnter ( Action callback ) {
		base.OnEnter ( callback );	
		// This clip's FIRE_MESILE frame event drives the missile spawn in
		// HwaungBehavior.MesileAttackTrigger.
		TK2DHelper.PlayAnimation ( gameObject , "MesileAttack" );
	}
	//------------------------------------------------------
	public override void OnLeave ( Action callback ) {
		base.OnLeave ( callback );
	}
}

//화웅 미사일 발사
public class HwawungMesileAttackEnd : CharacterStateRoot 
{
	//------------------------------------------------------
	public override void OnEnter ( Action callback ) {
		base.OnEnter ( callback );	
		// MesileAttackEnd enters this state 0.2 s before the revert action.
		TK2DHelper.PlayAnimation ( gameObject , "MesileAttackEnd" );
	}
	//------------------------------------------------------
	public override void OnLeave ( Action callback ) {
		base.OnLeave ( callback );
	}
}
