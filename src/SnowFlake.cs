/*
 * Ice projectile that first drifts outward, then flies at a target. Active places it at the
 * parent's origin and moves it along the given angle for waitTime, and only after that does Shot
 * succeed, detaching it and recording the target. Update chases an enemy, or moves a player shot
 * toward x = -5 at the target's height. If the target dies or deactivates, the flake reparents and
 * returns to where it was fired from. Hide reattaches it and notifies the parent through HideCheck
 * and RemoveTarget messages.
 */
using UnityEngine;

public class SnowFlake : EffectDamageBase
{
	private LANVAREX.IceBoltAttackTarget attackTarget = LANVAREX.IceBoltAttackTarget.None;

	public tk2dSprite m_LightEffect;

	private CharacterStatInfo m_TargetInfo;

	private Transform m_Parent;

	private Transform m_TargetTran;

	private Vector3 m_vecAngle;

	private Vector3 m_BeforeLocalPosition;

	private float m_fSumTime;

	private float m_fWaitTime;

	private float m_fSpeed;

	private int m_index;

	private bool m_isAroundRotate;

	private bool m_isBeforePosition;

	private bool m_isTargeting;

	public float m_LightAlphaTime = 1f;

	public float m_MoveSpeed = 1f;

	public float playTargetMoveSpeed = 1f;

	private GameObject mGo;

	private Vector3 targetPosition;

	public bool IsTargeting
	{
		get
		{
			return this.m_isTargeting;
		}
	}

	/// <summary>
	/// Caches base.gameObject on first use; the new modifier hides Component.gameObject for code
	/// typed as SnowFlake.
	/// </summary>
	public new GameObject gameObject
	{
		get
		{
			if (this.mGo == null)
			{
				this.mGo = base.gameObject;
			}
			return this.mGo;
		}
	}

	private void Start()
	{
		this.gameObject.SetActive(false);
		this.m_Parent = base.transform.parent;
		// Starts hidden and remembers its parent for later reattachment.
		this.m_isHide = true;
	}

	private void LightOn()
	{
		// LightOn and LightOff each pass the other's method name to the TK2DHelper alpha call,
		// pairing fade-in with fade-out until Hide stops the light's coroutines.
		TK2DHelper.SpriteAddAlpha(this.m_LightEffect, this.m_LightAlphaTime, "LightOff", true, null);
	}

	private void LightOff()
	{
		TK2DHelper.SpriteSubAlpha(this.m_LightEffect, this.m_LightAlphaTime, "LightOn", true, null);
	}

	public void SetTarget(LANVAREX.IceBoltAttackTarget target)
	{
		this.attackTarget = target;
	}

	public override void Hide()
	{
		this.m_LightEffect.color = Color.white;
		this.m_LightEffect.StopAllCoroutines();
		this.m_isBeforePosition = false;
		this.m_isTargeting = false;
		base.transform.parent = this.m_Parent;
		// m_index tells the parent which slot is free, and DontRequireReceiver lets the message go
		// unhandled without an error.
		this.m_Parent.SendMessage("HideCheck", this.m_index, SendMessageOptions.DontRequireReceiver);
		if (this.m_TargetTran)
		{
			this.m_Parent.SendMessage("RemoveTarget", this.m_TargetTran, SendMessageOptions.DontRequireReceiver);
		}
		this.m_TargetTran = null;
		this.m_TargetInfo = null;
		base.Hide();
	}

	public void Active(float angle, float waitTime, float speed)
	{
		this.m_vecAngle = Vector3.forward * angle;
		this.m_fWaitTime = waitTime;
		this.m_fSpeed = speed;
		base.transform.localPosition = Vector3.zero;
		this.m_isAroundRotate = true;
		this.gameObject.SetActive(true);
		this.LightOff();
	}

	public bool Shot(bool isPcDamage, Transform target, int damage, int index, Vector2 velocity, CharacterStatInfo info)
	{
		// Returns false while the outward drift from Active is still running.
		if (this.m_isAroundRotate)
		{
			return false;
		}
		UnitySingleton<AudioManager>.instance.PlaySound("IceSnowLadiesIceThrow", false, 0f);
		if (isPcDamage)
		{
			this.attackTarget = LANVAREX.IceBoltAttackTarget.Player;
		}
		else
		{
			this.attackTarget = LANVAREX.IceBoltAttackTarget.Enemy;
		}
		this.targetPosition = target.position;
		// Player shots aim at x = -5 on the target's current height; for example, a target at (1,
		// 2) gives (-5, 2, 0). TargetPlayerMove hides the flake at x <= -4, before it reaches that
		// point.
		this.targetPosition = Vector3.right * -5f + Vector3.up * this.targetPosition.y;
		this.m_isBeforePosition = false;
		// This parent-relative position is where the flake returns if its target is lost.
		this.m_BeforeLocalPosition = base.transform.localPosition;
		base.transform.parent = null;
		this.m_index = index;
		this.m_TargetTran = target;
		this.m_TargetInfo = info;
		this.m_isTargeting = true;
		this.SetDamage(damage, isPcDamage, velocity);
		return true;
	}

	protected override void Update()
	{
		// The target is chased only while it lives and is active. On the first frame it is lost,
		// the flake reparents and sends NotDamageCount once, then homes back to
		// m_BeforeLocalPosition until within 1 unit.
		if (this.m_isTargeting && this.m_TargetTran && !this.m_TargetInfo.IsDie && this.m_TargetInfo.gameObject.activeSelf)
		{
			switch (this.attackTarget)
			{
				case LANVAREX.IceBoltAttackTarget.Player:
					this.TargetPlayerMove();
					break;
				case LANVAREX.IceBoltAttackTarget.Enemy:
					this.TargetEnemyMove();
					break;
			}
		}
		else if (this.m_isTargeting || this.m_isBeforePosition)
		{
			if (this.m_isTargeting)
			{
				this.m_isTargeting = false;
				this.m_isBeforePosition = true;
				base.transform.parent = this.m_Parent;
				this.m_Parent.SendMessage("NotDamageCount");
			}
			float degrees = MathHelper.GetDegrees(this.m_BeforeLocalPosition, base.transform.localPosition);
			base.transform.localPosition += this.GetMovePos(degrees) * this.m_MoveSpeed * Time.deltaTime;
			if (Vector3.Distance(this.m_BeforeLocalPosition, base.transform.localPosition) < 1f)
			{
				this.m_isBeforePosition = false;
			}
		}
		if (this.m_isAroundRotate)
		{
			Matrix4x4 identity = Matrix4x4.identity;
			// Rotating up by m_vecAngle around z gives the travel direction; for example, angle 90
			// turns (0, 1, 0) into (-1, 0, 0).
			identity.SetTRS(Vector3.zero, Quaternion.Euler(this.m_vecAngle), Vector3.one);
			Vector3 normalized = identity.MultiplyVector(Vector3.up).normalized;
			base.transform.position += normalized * Time.deltaTime * this.m_fSpeed;
			this.m_fSumTime += Time.deltaTime;
			if (this.m_fSumTime >= this.m_fWaitTime)
			{
				// After waitTime the outward drift stops and Shot starts accepting.
				this.m_fSumTime = 0f;
				this.m_isAroundRotate = false;
			}
		}
	}

	protected override void DamageBeforeProcess(Transform target)
	{
		base.DamageBeforeProcess(target);
		// After the base pre-damage step, sends SetSnowBallMustDie to the struck target.
		target.SendMessage("SetSnowBallMustDie", SendMessageOptions.DontRequireReceiver);
	}

	private void TargetPlayerMove()
	{
		if (base.transform.position.x <= -4f)
		{
			this.Hide();
		}
		else
		{
			Vector3 position = base.transform.position;
			Vector3 position2 = Vector3.MoveTowards(position, this.targetPosition, this.playTargetMoveSpeed * Time.deltaTime);
			base.transform.position = position2;
		}
	}

	private void TargetEnemyMove()
	{
		float degrees = MathHelper.GetDegrees(this.m_TargetTran.position, base.transform.position);
		base.transform.position += this.GetMovePos(degrees) * this.m_MoveSpeed * Time.deltaTime;
	}

	private Vector3 GetMovePos(float r)
	{
		// Turns degrees into a unit vector equal to (sin r, cos r); for example, r = 0 gives (0,
		// 1, 0) and r = 90 gives (1, 0, 0).
		float radians = (90f - r) * Mathf.PI / 180f;
		Vector3 result = Vector3.zero;
		result.x = Mathf.Cos(radians);
		result.y = Mathf.Sin(radians);
		return result;
	}
}
