/*
 * Skill that fires m_iBaseValue daggers one at a time. AwakeInit pools them as the scene dagger
 * plus copies loaded from it. ShotDagger spaces the shots evenly over m_fFiringTime and plays a
 * sound every 0.15 s while firing. It hides the skill after the last dagger's flight time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_OniDagger : Skill_Base
{
	public Transform m_Dagger;

	public float m_fFiringTime = 2f;

	public float m_fShotMoveTime = 1f;

	public float m_fShotPosY = 1f;

	public Vector3 m_CreatePos = Vector3.zero;

	private List<OniDagger> m_DaggerList = new List<OniDagger>();

	private bool isDaggerShotState;

	protected override void AwakeInit()
	{
		base.AwakeInit();
		ResourceManager instance = UnitySingleton<ResourceManager>.instance;
		// Pool size is fixed here, and ShotDagger later indexes this list up to m_iBaseValue - 1.
		int num = (int)this.m_iBaseValue;
		this.m_DaggerList.Add(this.m_Dagger.GetComponent<OniDagger>());
		for (int i = 0; i < num - 1; i++)
		{
			GameObject gameObject = instance.LoadPrefap(this.m_Dagger.gameObject, base.gameObject, this.m_Dagger.position, default(Vector3));
			OniDagger component = gameObject.GetComponent<OniDagger>();
			this.m_DaggerList.Add(component);
		}
	}

	public override void ShowEffect()
	{
		base.ShowEffect();
		base.StartCoroutine(this.ShotDagger());
		base.InvokeRepeating("ShotDaggerSoundPlay", 0f, 0.15f);
	}

	private IEnumerator ShotDagger()
	{
		this.isDaggerShotState = true;
		// For example, m_fFiringTime 2 with 4 daggers waits 0.5 s before each shot, the first shot
		// included.
		float fFiringInterval = this.m_fFiringTime / this.m_iBaseValue;
		int damage = (int)this.m_fSubValue;
		for (int i = 0; i < this.m_iBaseValue; i++)
		{
			yield return new WaitForSeconds(fFiringInterval);
			this.m_DaggerList[i].Shot(this.m_fShotMoveTime, damage, this.m_fShotPosY, this.m_CreatePos, this.m_Velocity);
		}
		base.CancelInvoke("ShotDaggerSoundPlay");
		this.isDaggerShotState = false;
		yield return new WaitForSeconds(this.m_fShotMoveTime);
		this.HideEffect();
		yield break;
	}

	private void ShotDaggerSoundPlay()
	{
		// The repeating call also stops itself once firing has ended.
		if (!this.isDaggerShotState)
		{
			base.CancelInvoke("ShotDaggerSoundPlay");
		}
		else
		{
			UnitySingleton<AudioManager>.instance.PlaySound("Sword03", false, 0f);
		}
	}
}
