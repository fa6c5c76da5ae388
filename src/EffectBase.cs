/*
 * Base behaviour for pooled visual effects. Awake and Start forward to the AwakeInit and Init
 * hooks. ShowEffect activates the object and plays the FX clip, and HideEffect hands the object
 * back to its PoolItem or simply deactivates it. Component lookups are cached on first access.
 * When m_isAnimationEndHide is set, LateUpdate hides the effect once its sprite animator stops
 * playing.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour {

	public bool	m_isAnimationEndHide	= false;
	PoolItem	mItem					= null;
	Transform	mTran					= null;
	protected	tk2dSpriteAnimator mAnimator	= null;
	tk2dSprite	mSprite					= null;

	// エフェクトに伴うサウンドをもたせる
	public AudioClip FX;

	protected PoolItem Pool
	{
		get
		{
			if(mItem == null)
			{
				mItem = GetComponent<PoolItem>();
			}
			return mItem;
		}
		set
		{
			mItem = value;
		}
	}

	public new Transform transform
	{
		get
		{
			if(mTran == null)
			{
				mTran = base.transform;
			}
			return mTran;
		}
		set
		{
			mTran = value;
		}
	}

	public Vector3 Position
	{
		get
		{
			return transform.position;
		}
		set
		{
			transform.position	= value;
		}
	}

	public virtual tk2dSpriteAnimator Animator
	{
		get
		{
			if(mAnimator == null)
			{
				mAnimator = GetComponent<tk2dSpriteAnimator>();
			}
			return mAnimator;
		}
	}

	public virtual tk2dSprite Sprite
	{
		get
		{
			if(mSprite == null)
			{
				mSprite = GetComponent<tk2dSprite>();
			}
			return mSprite;
		}
	}

	protected virtual void AwakeInit()
	{ }

	protected virtual void Init()
	{ }

	protected void PlaySound()
	{
		PlaySound(FX);
	}

	protected virtual void PlaySound(AudioClip sound)
	{
		// A null clip is skipped, so an effect without FX shows silently.
		if(sound != null)
			UnitySingleton<AudioManager>.instance.PlaySound(sound, false);
	}

	public virtual void ShowEffect()
	{
		gameObject.SetActive(true);
		PlaySound();
	}

	public virtual void HideEffect()
	{
		// Pooled effects are released through their PoolItem instead of being deactivated
		// directly.
		if(Pool)
		{
			Pool.ActiveObject = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Awake()
	{
		AwakeInit();
	}

	void Start()
	{
		Init();
	}

	protected virtual void Update()
	{ }

	protected virtual void LateUpdate()
	{
		if(m_isAnimationEndHide && Animator && !Animator.Playing)
		{
			HideEffect();
		}
	}
}
