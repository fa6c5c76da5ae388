/*
 * Base component for characters that caches its Unity and tk2d components on first use, drives a
 * state machine keyed by CharacterAction and CharacterState, and tracks life through
 * CharacterStatInfo. Awake runs Init, and Start runs LateInit, which builds the FSM, saves the
 * sprite color and waits for ground contact or 1.5 seconds before invoking isGroundInit to add the
 * damage display. Each frame, Update stops once the stats report death; otherwise it calls
 * RunTimeEvent or AllGameStopEvent. States derive from CharacterStateRoot and play their assigned
 * clips on entry.
 */
using LANVAREX;
using FSM;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBehavior : MonoBehaviour {
    //Sound
    //Voice.
    public AudioClip[] VoiceList;
    //Effect.
    public AudioClip[] SoundList;
    //Damage.
    public AudioClip[] DamageSound;

    //fsm.
    protected FSM<CharacterAction, CharacterState, CharacterBehavior> FSM;
    //Character State Management Collection.
    protected List<CharacterState> playerStates;
    //Character Action Control Collection.
    protected List<CharacterAction> playerActions;

    //This is the position of the ground.
    protected Vector3 m_GroundPos;

    //[Body Area Box Collider] GameObject holder variables.
    protected BoxCollider2D mCollision;

    //Character Sprite Load object.
    protected tk2dSprite mSprite;

    //Character Stat Information.
    private CharacterStatInfo mStatInfo;

    //Character ground check point.
    private Transform mCharacterGround;

    //Character animation object.
    private tk2dSpriteAnimator mAnimator;

    //color change.
    //save.
    protected Color mColor;

	//DisPlay Damaged holder variable for.
	private DisplayDamaged mDisplayDamaged;

    //Component Object Caching.
    private Transform mTran;
    /// <summary>
    /// Cached by the gameObject property below; AllObjectDestroy destroys it last, after the
    /// components.
    /// </summary>
    private GameObject mGo;
    /// <summary>
    /// Filled lazily from base.rigidbody2D, or replaced through the rigidbody2D setter.
    /// </summary>
    private Rigidbody2D mRig;

    //Character survival status.
    protected bool isLiving = true;

    #region MonoBehaviour.
    #region Get / Set
    //This is the character's ground check.
    public bool isGrounded
    {
        // Casts first to the GroundCheck point. On a miss, it casts from the body to two points at
        // the ground point's height, offset left and right by half the renderer width. Example:
        // PositionX 10 with a renderer 2 units wide gives probes at x 9 and x 11, so a character
        // whose center is past a ledge still counts as grounded.
        get
        {
            if (!GroundCheck(GroundPosition))
            {
                Vector3 Left, Right;
                Left = Right = GroundPosition;

                float Width = this.renderer.bounds.size.x * 0.5f;

                Left.x = PositionX - Width;
                Right.x = PositionX + Width;

                return GroundCheck(Left) || GroundCheck(Right);
            }

            return true;
        }
    }

    /// <summary>
    /// One Linecast per layer from the character's position to pos, against the flow group,
    /// barricade and both boss flow layers. A hit on any of them counts as ground, and the || stops
    /// at the first hit.
    /// </summary>
    protected bool GroundCheck(Vector3 pos)
    {
        return
            Physics2D.Linecast(Position, pos, 1 << LayerNumber.FLOWGroupLayer)
            || Physics2D.Linecast(Position, pos, 1 << LayerNumber.BARRICADELayer)
            || Physics2D.Linecast(Position, pos, 1 << LayerNumber.BOSSFLOWGroupLayer1)
            || Physics2D.Linecast(Position, pos, 1 << LayerNumber.BOSSFLOWGroupLayer2);
    }

    //Character current state of variables.
    public CharacterState GETCurrentState
    {
        // Reads FSM directly, so calling this before LateInit has built the machine throws a null
        // reference.
        get { return FSM.Current_State; }
    }

    //This is the position of the ground.
    public Vector3 GETGroundPos
    {
        get { return m_GroundPos; }
    }

    public virtual BoxCollider2D BodyCollision
    {
        get
        {
            // The lookup runs only while the cache is empty, so a null result is retried on every
            // access and a found collider is kept. The child named Body is tried first.
            if( mCollision == null )
            {
                Transform bodyTrans = transform.FindChild( "Body" );


                if( (bool)bodyTrans )
                {
                    BoxCollider2D bodyBox = bodyTrans.GetComponent<BoxCollider2D>();

                    if( (bool)bodyBox )
                    {
                        mCollision = bodyBox;
                    }

                    // This fallback sits inside the Body-child branch. It searches attach points
                    // named Body or body and takes the first match. With no Body child at all, the
                    // attach points are never searched and null is returned.
                    if( mCollision == null )
                    {
                        var spAttachPt  = GetComponent<tk2dSpriteAttachPoint>();
                        if( (bool)spAttachPt )
                        {
                            var attachPoints = spAttachPt.attachPoints;
                            if( attachPoints != null )
                            {
                                for(int i = 0; i < attachPoints.Count; ++i)
                                {
                                    if( attachPoints[i].name == "Body" || attachPoints[i].name == "body" )
                                    {
                                        mCollision = attachPoints[i].GetComponent<BoxCollider2D>();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mCollision;
        }
    }

    //Character Sprite Load object.
    public tk2dSprite GETSprite
    {
        get
        {
            if (mSprite == null)
                mSprite = GetComponent<tk2dSprite>();
            return mSprite;
        }
    }

    //Character Stat Information.
    public CharacterStatInfo GETStatInfo
    {
        get
        {
            if (mStatInfo == null)
                mStatInfo = GetComponent<CharacterStatInfo>();
            return mStatInfo;
        }
    }

    public Vector3 GroundPosition
    {
        get
        {
            // Finds the GroundCheck child once and caches it. Without that child it returns
            // Vector3.zero, so the ground linecasts then run toward the world origin.
            if (mCharacterGround == null)
            {
                mCharacterGround = transform.FindChild("GroundCheck");

                if (mCharacterGround == null)
                    return Vector3.zero;
            }

            return mCharacterGround.position;
        }
    }

    //Character animation object.
    public tk2dSpriteAnimator GETAnimator
    {
        get
        {
            if (mAnimator == null)
                mAnimator = GetComponent<tk2dSpriteAnimator>();
            return mAnimator;
        }
    }

    //color change.
    //save.
    public virtual Color GETColor
    {
        get { return mColor; }

        // Writes the saved color and the sprite color in one step, keeping mColor equal to what
        // was last applied through this property.
        set { GETSprite.color = mColor = value; }
    }

	//DisPlay Damaged holder variable for.
	public DisplayDamaged GetDisplayDamaged
	{
        get
        {
            // Creates the damage display on demand if isGroundInit has not run yet.
            if (mDisplayDamaged == null)
                SetDisPlayDamaged();
            return mDisplayDamaged;
        }
	}

    //Transform.
    public Transform transform
    {
        // This property, gameObject and rigidbody2D hide the inherited members with cached copies,
        // so repeated reads reuse the first lookup.
        get
        {
            if (mTran == null)
                mTran = base.transform;
            return mTran;
        }
    }

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
    public float PositionX
    {
        get { return Position.x; }
        // Copies Position, changes only x and writes the vector back, because the Vector3 returned
        // by Position is a copy and cannot be edited in place.
        set
        {
            Vector3 pos = Position;
            pos.x = value;
            Position = pos;
        }
    }

    //GameObject
    public GameObject gameObject
    {
        get
        {
            if (mGo == null)
                mGo = base.gameObject;
            return mGo;
        }
    }

    //Rigidbody2D
    public Rigidbody2D rigidbody2D
    {
        get
        {
            if (mRig == null)
                mRig = base.rigidbody2D;
            return mRig;
        }
        // Replaces the cached body; later reads return this value instead of base.rigidbody2D.
        set { mRig = value; }
    }

    /// <summary>
    /// Destroys only references that the getters have already cached, skipping null ones, and
    /// destroys the cached GameObject last.
    /// </summary>
    public void AllObjectDestroy()
    {
        if (mSprite != null)
            Destroy(mSprite);
        if (mAnimator != null)
            Destroy(mAnimator);
        if (mStatInfo != null)
            Destroy(mStatInfo);
        if (mCollision != null)
            Destroy(mCollision);
			
		if (mDisplayDamaged != null)
            Destroy(mDisplayDamaged);

        if (mRig != null)
            Destroy(mRig);
        if (mGo != null)
            Destroy(mGo);
    }

    #endregion

    //DisPlay Damaged init.
    protected virtual void SetDisPlayDamaged()
    {
        // Each call adds a new DisplayDamaged component and loads the HUDDmagedText prefab through
        // ResourceManager. It then passes the prefab to NGUITools.NotInstantiateAddChild under the
        // UIDamagedDisplayPanel child of the UI camera. That child must exist, or FindChild
        // returns null and the .gameObject access throws.
        mDisplayDamaged = gameObject.AddComponent<DisplayDamaged>();
        mDisplayDamaged.prefab = UnitySingleton<ResourceManager>.instance.LoadPrefap(NGUIResourcesPath.NGUIMainGamePath + "HUDDmagedText");
        NGUITools.NotInstantiateAddChild(UnitySingleton<UIManager>.instance.GetUICamera().transform.FindChild("UIDamagedDisplayPanel").gameObject, mDisplayDamaged.prefab);
    }

    //Initialize.
    private void Awake() { Init(); }
    /// <summary>
    /// Hook run from Awake, before any Start, so it cannot rely on the FSM or the saved color that
    /// LateInit sets up.
    /// </summary>
    protected virtual void Init() { }

    //Second initialization.
    private void Start() { LateInit(); }
    /// <summary>
    /// The FSM must exist before RegisterState or Action can use it. The ground wait starts last
    /// and receives isGroundInit as a string, so renaming that method breaks the call without a
    /// compile error.
    /// </summary>
    protected virtual void LateInit() {
        InitFsm();
        mColor = GETSprite.color;

        GroundCheckInvoke("isGroundInit");
    }

    /// <summary>
    /// Reached only by name through Invoke from the ground wait, after landing or after the 1.5
    /// second timeout.
    /// </summary>
    protected virtual void isGroundInit()
    {
		//DisPlay Damaged:
        SetDisPlayDamaged();
    }
    #endregion

    //Character reset function.
    protected virtual void Initialize()
    {
        // Stopping coroutines and Invokes also ends a pending ground wait and its scheduled
        // isGroundInit. In that case the damage display is created only when GetDisplayDamaged is
        // first read.
        StopAllCoroutines();
        CancelInvoke();
    }

    //Initialize the state machine.
    protected virtual void InitFsm()
    {
        // Passes this behavior as the machine's owner and starts with empty state and action
        // lists.
        FSM = new FSM<CharacterAction, CharacterState, CharacterBehavior>(this);

        playerStates = new List<CharacterState>();
        playerActions = new List<CharacterAction>();
    }

    #region function Invoke

    protected void GroundCheckInvoke(string functionName)
    {
        // Starts the coroutine by its string name, so StopAllCoroutines in Initialize also ends
        // it.
        StartCoroutine("IEnumeratorGroundCheckInvoke", functionName);
    }

    private IEnumerator IEnumeratorGroundCheckInvoke(string functionName)
    {
        // Polls isGrounded from the start time. If ground is found within 1.5 seconds, the loop
        // exits and the target is invoked after 0.01 s; otherwise the timeout branch invokes it
        // and stops. Example: a start at Time.time 3.0 with the character still airborne at 4.6
        // gives 1.6, which exceeds 1.5, so the call fires anyway.
        bool isDelayWaitUsed = false;

        float delayWait = Time.time;

        while(!isGrounded)
        {
            if (Time.time - delayWait > 1.5f)
            {
                isDelayWaitUsed = true;
                Invoke(functionName, 0.01f);

                yield break;
            }
            // A zero-second wait resumes on a later frame, so the loop never blocks the main
            // thread.
            yield return new WaitForSeconds(0.0f);
        }
        if (!isDelayWaitUsed)
            Invoke(functionName, 0.01f);
    }
    #endregion

    #region Armor Damaged
    //Armor's damaged function.
    protected virtual bool TakeDamaged(int damagedValue)
    {
        //Judge's menu.
        if (isLiving)
        {
            //Function uses. (If the character, the current HP = Damage - (Armored Value).)
            GETStatInfo.Damage(damagedValue);

            //End the function if not dead.
            if (!DieConfirm()) return true;

            //End of function.
            isLiving = false;
            // isLiving is cleared first, so DieEventStart runs only on the killing hit.
            // TakeDamaged returns true while the character survives. It returns false on the
            // killing hit and on any later hit, and those later hits apply no damage.
            DieEventStart();
        }

        //If the character is dead, you are eliminating the ability to collapse the collider.
        return false;
    }
    #endregion

    #region FSM.
    //Function State Transition.
    public virtual void Action(CharacterAction NewAction, Action<tk2dSpriteAnimator,tk2dSpriteAnimationClip> animationComplete = null,Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationTrigger = null)
    {
        // Does nothing until InitFsm has built the machine.
        if (FSM == null) return;

        if (GETAnimator != null)
        {
            // Both animator callbacks are overwritten on every call, so passing null clears the
            // handlers left by the previous action.
            GETAnimator.AnimationEventTriggered = animationTrigger;
            GETAnimator.AnimationCompleted = animationComplete;
        }

        FSM.ChangeState(NewAction);
    }
    #endregion

    #region Update.
    /// <summary>
    /// Death is checked first, so a dead character gets neither hook. The InGamePlayManager run
    /// flag then chooses RunTimeEvent or AllGameStopEvent each frame.
    /// </summary>
    protected virtual void Update()
    {
        //Is the player's function if you are dead.
        if (DieConfirm())
            return;

        //Check the game active / non-active state.
        if (UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
            RunTimeEvent();
        else
            AllGameStopEvent();
    }

    //Updated in real time be informed.
    protected virtual void RunTimeEvent() { }
    //Pause menu updates.
    protected virtual void AllGameStopEvent() { }
    #endregion

    //Navigate to the dead.
    protected virtual void DieEventStart() { }

    //This function is called after the game is over everything.
    protected virtual void OnApplicationQuit() { }

    //The function is released when the game object.
    protected virtual void OnDestroy() { }

    #region Other functions.
    //Check if the character is dead.
    public bool DieConfirm()
    {
        // Depends on a CharacterStatInfo component on the same object, fetched and cached by
        // GETStatInfo.
        return GETStatInfo.IsDie;
    }
    #endregion

    #region State Processing related functions.
    //Characters match the class.
    protected CharacterStateRoot RootCharacterState(CharacterStateRoot behavior, AudioClip sound = null, AudioClip voice = null)
    {
        // Sets the clips on the given state and returns the same instance, so a state can be
        // configured inline where it is created.
        behavior.Voice = voice;
        behavior.Sound = sound;
        return behavior;
    }

    //Character status registration.
    protected void RegisterState(CharacterState[] NewStates, CharacterAction[] NewActions)
    {
        // Registers the triple (NewStates[i], NewActions[j], NewStates[j]) for every i and j, so
        // action j is always paired with state j. NewStates needs at least as many entries as
        // NewActions, and InitFsm must have run. Example: states {Idle, Move} with actions {A, B}
        // register (Idle, A, Idle), (Idle, B, Move), (Move, A, Idle) and (Move, B, Move).
        for (int i = 0; i < NewStates.Length; ++i)
        {
            for (int j = 0; j < NewActions.Length; ++j)
            {
                FSM.RegistEvent(NewStates[i], NewActions[j], NewStates[j]);
            }
        }
    }
    #endregion
}

//모든 캐릭터 스테이트가 사용하는 상위 클래스.
public class CharacterStateRoot : BaseState<CharacterBehavior> {

    //읽어올 캐릭터 오브젝트.
    protected GameObject character;

    //Sound
    public AudioClip Voice { get; set; }
    /// <summary>
    /// Sound and Voice stay null unless RootCharacterState assigns them.
    /// </summary>
    public AudioClip Sound { get; set; }


    //사운드 딜레이 타임.
    protected float SoundDealyTime;

    //오버라이드.
    //상태진입.
    public override void OnInitialize(CharacterBehavior _parent)
    {
        base.OnInitialize(_parent);
        // Keeps the owner's GameObject for subclasses to use.
        character = _parent.gameObject;
    }

    public override void OnEnter(Action callback)
    {
        base.OnEnter(callback);
        // Schedules PlaySound by name after SoundDealyTime, which stays 0 unless a subclass sets
        // it, so an override must keep the name PlaySound.
        Invoke("PlaySound", SoundDealyTime);
    }

    protected virtual void PlaySound()
    {
        // Plays the effect clip, then the voice clip, through the shared AudioManager with the
        // same false argument.
        AudioManager audio = UnitySingleton<AudioManager>.instance;
        audio.PlaySound(Sound, false);
        audio.PlaySound(Voice, false);
    }

    //상태 탈출.
    public override void OnLeave(Action callback)
    {
        base.OnLeave(callback);
    }
}
