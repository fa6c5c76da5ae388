/*
 * Drives a summoned skill monster in one of two modes chosen by isArchor. Init reads the equipped
 * skill card and derives cacheName from the object name, which is later used to build animation
 * clip names. ShowSpriteScaleEvent must be called to add the GroundChecker and run the width
 * scale-in, and only after landing does the attack clip start. Runners then walk right while
 * grounded until past endXPos and deactivate. Archers fire archorWeaponDamageBase on animation
 * events and blink out once an attack clip completes on the ground.
 */
using System;
using System.Collections;
using UnityEngine;

public class Skill_MonsterBody : MonoBehaviour
{
	/// <summary>
	/// This is the part of the object name before the skill card's replaceName, joined with
	/// "_Attack1" or "_SkillAttack" to pick clips. It stays empty if the name lacks replaceName,
	/// which yields clip names such as "_Attack1".
	/// </summary>
	private string cacheName;

	protected Transform caCheTransform;

	public bool isArchor;

	public float moveSpeed;

	public float attackDistance;

	public float endXPos;

	public float bulletsYFixedHeight;

	public float bulletsXFixedWidth;

	public float arrowSpeed;

	public EffectDamageBase archorWeaponDamageBase;

	public int archorAttackSoundFramePoint;

	protected GroundChecker gcInstance;

	private LANVAREX.TableSkillCard skillCardinfo;

	private tk2dSpriteAnimator thisAnimator;

	private tk2dSprite thisSprite;

	/// <summary>
	/// Set when the archer's scale-in reaches full width. AttackComplete starts the blink-out only
	/// after this, and it is cleared on enable and at the end of SpriteScaleHide.
	/// </summary>
	private bool isArchorScaleEventComplete;

	public Skill_MonsterBody()
	{
		this.cacheName = string.Empty;
	}

	protected virtual void OnEnable()
	{
		this.caCheTransform = base.transform;
		Skill_BossWeapon componentInChildren = base.GetComponentInChildren<Skill_BossWeapon>();
		if (componentInChildren)
		{
			componentInChildren.TriggerListClear();
		}
		this.isArchorScaleEventComplete = false;
	}

	protected virtual void OnDisable()
	{
		if (UnitySingleton<AudioManager>.instance != null && base.gameObject != null)
		{
			UnitySingleton<AudioManager>.instance.StopSound("Sword01");
		}
	}

	private void Start()
	{
		this.Init();
	}

	protected virtual void Init()
	{
		this.skillCardinfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
		if (base.gameObject.name.Contains(this.skillCardinfo.replaceName))
		{
			// For a name like "Goblin_SK(Clone)" with replaceName "_SK", cacheName becomes
			// "Goblin".
			this.cacheName = base.gameObject.name.Substring(0, base.gameObject.name.IndexOf(this.skillCardinfo.replaceName));
			base.gameObject.layer = LANVAREX.LayerNumber.NPC_SKILL;
			Transform transform = this.caCheTransform.FindChild("Body");
			if (transform)
			{
				transform.gameObject.layer = LANVAREX.LayerNumber.NPC_SKILL;
				BoxCollider2D component = base.GetComponent<BoxCollider2D>();
				if (component)
				{
					component.isTrigger = true;
				}
			}
		}
		this.thisAnimator = base.GetComponent<tk2dSpriteAnimator>();
		if (this.thisAnimator)
		{
			// Handlers are assigned rather than added, so only this component's callbacks stay
			// attached after a repeated Init.
			this.thisAnimator.AnimationEventTriggered = null;
			this.thisAnimator.AnimationEventTriggered = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int>(this.AttackTrigger);
			this.thisAnimator.AnimationCompleted = null;
			this.thisAnimator.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.AttackComplete);
		}
		this.thisSprite = base.GetComponent<tk2dSprite>();
	}

	private void AttackTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
	{
		if (this.isArchor)
		{
			// The arrow spawns at the body offset by bulletsXFixedWidth and bulletsYFixedHeight,
			// with z set to 0. For example, a body at (2, 1) with offsets (0.5, 0.3) gives (2.5,
			// 1.3, 0).
			float x = this.caCheTransform.position.x + this.bulletsXFixedWidth;
			Vector3 right = Vector3.right;
			float y = this.caCheTransform.position.y + this.bulletsYFixedHeight;
			Vector3 up = Vector3.up;
			this.archorWeaponDamageBase.transform.position = right * x + up * y;
			if (this.archorWeaponDamageBase != null)
			{
				this.archorWeaponDamageBase.gameObject.SetActive(true);
				this.archorWeaponDamageBase.gameObject.layer = LANVAREX.LayerNumber.PCGEffectLayer;
				this.archorWeaponDamageBase.Sprite.FlipX = true;
				this.archorWeaponDamageBase.GETIsHideEffect = true;
				// Damage is the card's tresure_Value1 truncated to int. The arrow sorts one above
				// the archer so it draws in front, then is pushed right at arrowSpeed.
				this.archorWeaponDamageBase.SetDamage((int)(this.skillCardinfo.tresure_Value1), false, default(Vector2));
				this.archorWeaponDamageBase.GetComponent<tk2dSprite>().SortingOrder = this.thisAnimator.Sprite.SortingOrder + 1;
				UtilManager.TakeKnockBack(this.archorWeaponDamageBase.gameObject, LANVAREX.KnockBackDir.KnockBack_Right, this.arrowSpeed, 0f);
			}
		}
	}

	private void AttackComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
		// Only archers leave here, and only once grounded with the scale-in done; runners leave
		// through MoveEnd.
		if (this.isArchor && this.gcInstance != null && this.gcInstance.isGrounded && this.isArchorScaleEventComplete)
		{
			base.StartCoroutine("SpriteScaleHide");
		}
	}

	private void Update()
	{
		this.RunTimeUpdate();
		if (!this.isArchor)
		{
			// The check runs every Update, so the sound is requested on each Update while the clip
			// sits on frame 0, except for names containing Zombie, Elephant or Armorman.
			if (this.thisAnimator != null && this.thisAnimator.CurrentFrame == 0)
			{
				string name = base.gameObject.name;
				if (!name.Contains("Zombie") && !name.Contains("Elephant") && !name.Contains("Armorman"))
				{
					UnitySingleton<AudioManager>.instance.PlaySound("Sword01", false, 0f);
				}
			}
		}
		else if (this.thisAnimator != null && this.thisAnimator.CurrentFrame == this.archorAttackSoundFramePoint)
		{
			if (base.gameObject.name.Contains("Archer") || base.gameObject.name.Contains("Sorcerer"))
			{
				UnitySingleton<AudioManager>.instance.PlaySound("ArrowSound", false, 0f);
			}
			else if (base.gameObject.name.Contains("AlienType03"))
			{
				UnitySingleton<AudioManager>.instance.PlaySound("ChargeAttackFire", false, 0f);
			}
		}
	}

	protected virtual void RunTimeUpdate()
	{
		if (!this.isArchor)
		{
			// gcInstance is null until ShowSpriteScaleEvent, so a runner does not move before
			// that, nor while it is airborne.
			if (base.gameObject != null && base.gameObject.activeSelf && this.caCheTransform.position.x > this.endXPos)
			{
				this.MoveEnd();
			}
			else if (this.gcInstance != null && this.gcInstance.isGrounded)
			{
				this.Move();
			}
		}
	}

	protected virtual void MoveEnd()
	{
		base.gameObject.SetActive(false);
	}

	protected virtual void Move()
	{
		if (!this.isArchor)
		{
			Transform transform = this.caCheTransform;
			Vector3 a = this.caCheTransform.position;
			// moveSpeed is in units per second; for example, 3 at 60 fps moves 0.05 per frame.
			Vector3 b = Vector3.right * (this.moveSpeed * Time.deltaTime);
			transform.position = a + b;
		}
	}

	public void ShowSpriteScaleEvent()
	{
		if (this.gcInstance == null)
		{
			// The GroundChecker added here is what Move, the grounded wait in SpriteScaleShow and
			// the archer fade-out all read.
			this.gcInstance = base.gameObject.AddComponent<GroundChecker>();
		}
		if (this.isArchor)
		{
			base.StartCoroutine(this.SpriteScaleShow(new Action(this.ShowArchorsCompleteAction), new Action(this.ArchorCompleteAction)));
		}
		else
		{
			base.StartCoroutine(this.SpriteScaleShow(null, new Action(this.RunnerCompleteAction)));
		}
	}

	private IEnumerator SpriteScaleShow(Action callBack = null, Action action = null)
	{
		// Width grows by 0.1 per frame from 0, so it reaches full width after about 10 frames.
		// Float rounding can let the last step pass 1, and the reset to Vector3.one below restores
		// an exact scale.
		float rightScale = 0f;
		while (base.transform.localScale.x < 1f)
		{
			rightScale += 0.1f;
			base.transform.localScale = Vector3.right * rightScale + Vector3.up * 1f;
			yield return null;
		}
		// callBack runs as soon as the width is full and marks archers as scaled in; action waits
		// until grounded and then starts the attack clip.
		if (callBack != null)
		{
			callBack();
			callBack = null;
		}
		while (!this.gcInstance.isGrounded)
		{
			yield return null;
		}
		base.transform.localScale = Vector3.one;
		if (action != null)
		{
			action();
			action = null;
		}
		yield break;
	}

	private void ShowArchorsCompleteAction()
	{
		this.isArchorScaleEventComplete = true;
	}

	private void ArchorCompleteAction()
	{
		tk2dSpriteAnimator component = base.GetComponent<tk2dSpriteAnimator>();
		if (component)
		{
			component.AnimationCompleted = null;
			component.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.AttackComplete);
			// Plays for example "Goblin_Attack1" from its first frame, with AttackComplete
			// attached for the archer fade-out.
			component.PlayFromFrame(string.Format("{0}_{1}", this.cacheName, "Attack1"), 0);
		}
	}

	private void RunnerCompleteAction()
	{
		tk2dSpriteAnimator component = base.GetComponent<tk2dSpriteAnimator>();
		if (component)
		{
			component.AnimationCompleted = null;
			component.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.AttackComplete);
			component.PlayFromFrame(string.Format("{0}_{1}", this.cacheName, "SkillAttack"), 0);
		}
	}

	private IEnumerator SpriteScaleHide()
	{
		// The sprite alternates clear and white with 0.025 s waits, and only white steps count.
		// That gives 6 cycles, 12 steps, about 0.3 s, before the flags reset and the object
		// deactivates.
		float fDelay = 0.025f;
		int fadeCounter = 0;
		bool isClear = true;
		while (fadeCounter < 6)
		{
			if (isClear)
			{
				UnitySingleton<TK2DHelper>.instance.SetColor(this.thisSprite, Color.clear);
			}
			else
			{
				UnitySingleton<TK2DHelper>.instance.SetColor(this.thisSprite, Color.white);
				fadeCounter++;
			}
			isClear = !isClear;
			yield return new WaitForSeconds(fDelay);
		}
		this.isArchorScaleEventComplete = false;
		base.gameObject.SetActive(false);
		yield break;
	}
}
