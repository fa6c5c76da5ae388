/// <summary>
/// Skill_StopSceneSkill
/// 게임씬 중지 스킬
/// </summary>
using UnityEngine;

using System.Collections.Generic;
using LANVAREX;

/// <summary>
/// Skill that freezes targets and hits them later. ActiveSearch collects the NPCs, boxes and boss
/// and stops their animators. DamageAnimation tints them, CameraInDamage or BossSendDamage damages
/// and resumes them, and HideEffect ends the skill.
/// </summary>
public class Skill_StopSceneSkill : Skill_Base {

	/// <summary>
	/// 공격할 NPC 리스트
	/// </summary>
	protected List<NPCBehavior> m_NpcList;

	/// <summary>
	/// 파괴할 박스 리스트
	/// </summary>
	protected List<BarricadeBoxBehaviorInfo> m_BarricadeBoxList;

	/// <summary>
	/// 시작 감지 범위
	/// </summary>
	public float m_NpcStartRange = -1.0f;

	/// <summary>
	/// NPC 탐색범위
	/// </summary>
	public float m_NpcEndRange = 12.0f;

	/// <summary>
	/// OnDisable
	/// </summary>
	private void OnDisable( )
	{
		// Drops the collected NPC references whenever the skill object is disabled, so the list
		// holds nothing while the skill is inactive.
		if( m_NpcList != null )
		{
			m_NpcList.Clear();
		}
	}

	/// <summary>
	/// Ending the skill clears the NPC list. Only when the chapter equals Common.MaxChapter, each
	/// bit ball that exists and is still alive plays its own cut sound and takes m_iBaseValue,
	/// truncated to int. The base cleanup runs after that.
	/// </summary>
	public override void HideEffect()
	{
		if( m_NpcList != null )
		{
			m_NpcList.Clear();
		}

		if(UnitySingleton<DataManager>.instance.Chapter == Common.MaxChapter)
		{
			if(UnitySingleton<BitBallManager>.instance.GETGreenBitBall != null &&
			   !UnitySingleton<BitBallManager>.instance.GETGreenBitBall.GETBitBallStatInfo.IsDie)
			{	
				UnitySingleton<AudioManager>.instance.PlaySound("Cut03", false);
				UnitySingleton<BitBallManager>.instance.GETGreenBitBall.TakeDamage((int)m_iBaseValue);
			}
			
			if(UnitySingleton<BitBallManager>.instance.GETRedBitBall != null &&
			   !UnitySingleton<BitBallManager>.instance.GETRedBitBall.GETBitBallStatInfo.IsDie){					
				UnitySingleton<AudioManager>.instance.PlaySound("Cut02", false);
				UnitySingleton<BitBallManager>.instance.GETRedBitBall.TakeDamage((int)m_iBaseValue);
			}
		}

		base.HideEffect();
	}

	/// <summary>
	/// 데미지 적용 처리(카메라 인 부분)
	/// </summary>
	protected void CameraInDamage()
	{
		// Relies on ActiveSearch having created both lists. Boxes that are still active resume
		// their animation, get a CollisionEvent message and show a punch effect.
		for(int i = m_BarricadeBoxList.Count, j = 0; i > j; j++)
		{
			if(m_BarricadeBoxList[j] != null && m_BarricadeBoxList[j].gameObject.activeSelf)
			{
				// 동작 재개
				m_BarricadeBoxList[j].Animator.Resume();
				m_BarricadeBoxList[j].SendMessage("CollisionEvent", SendMessageOptions.DontRequireReceiver);
				GameObject effectObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", m_BarricadeBoxList[j].Position + new Vector3(0.0f, 0.0f, 0.0f));
				effectObj.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(15.0f, 120.0f);
			}
		}
		
		// Clearing right after the pass means each collected box is hit at most once per search.
		if( m_BarricadeBoxList != null )
		{
			m_BarricadeBoxList.Clear();
		}
		
		// NPCs that died or were deactivated since the search are skipped. Each remaining NPC gets
		// m_Velocity, SetSnowBallMustDie and EffectAttackDamaged with m_iBaseValue, and its
		// stopped animation resumes. Unlike the box list, this list is not cleared here;
		// HideEffect or OnDisable clears it.
		for( int i = 0, j = m_NpcList.Count; i < j; i++ )
		{
			if( m_NpcList[i] != null && m_NpcList[i].gameObject.activeSelf && !m_NpcList[i].DieConfirm() )
			{
				m_NpcList[i].rigidbody2D.velocity = m_Velocity;
				m_NpcList[i].SetSnowBallMustDie( );
				m_NpcList[i].SendMessage("EffectAttackDamaged",m_iBaseValue, SendMessageOptions.DontRequireReceiver);
				m_NpcList[i].GETAnimator.Resume();
				GameObject effectObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", m_NpcList[i].Position + new Vector3(0.0f, 0.0f, 0.0f));
				effectObj.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(15.0f, 120.0f);
			}
		}
		
		// Here the boss receives SuperAttackDamaged, while BossSendDamage sends
		// EffectAttackDamaged. Both reset the tint from DamageAnimation to white, re-enable the
		// boss and resume its animator.
		if(BossObject && BossObject.gameObject.activeSelf && !BossObject.DieConfirm())
		{
			BossObject.SendMessage("SuperAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver);
			BossObject.GETColor = Color.white;
			BossObject.enabled = true;
			BossObject.GETAnimator.Resume();
		}
	}

	/// <summary>
	/// 보스 일때 데미지 전송
	/// </summary>
	protected bool BossSendDamage()
	{
		// Same pass as CameraInDamage, except that NPCs are also knocked back toward the right
		// diagonal and get two punch effects. The result tells whether any box, NPC or boss was
		// hit; false means nothing collected was still active and alive.
		bool isDamaged = false;
		
		for(int i = m_BarricadeBoxList.Count, j = 0; i > j; j++)
		{
			if(m_BarricadeBoxList[j] != null && m_BarricadeBoxList[j].gameObject.activeSelf)
			{
				// 동작 재개
				m_BarricadeBoxList[j].Animator.Resume();
				m_BarricadeBoxList[j].SendMessage("CollisionEvent", SendMessageOptions.DontRequireReceiver);
				GameObject effectObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", m_BarricadeBoxList[j].Position + new Vector3(0.0f, 0.0f, 0.0f));
				effectObj.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(15.0f, 120.0f);
				isDamaged = true;
			}
		}
		
		if( m_BarricadeBoxList != null )
		{
			m_BarricadeBoxList.Clear();
		}
		
		for( int i = 0, j = m_NpcList.Count; i < j; i++ )
		{
			if( m_NpcList[i] != null && m_NpcList[i].gameObject.activeSelf && !m_NpcList[i].DieConfirm() )
			{
				m_NpcList[i].rigidbody2D.velocity = m_Velocity;
				m_NpcList[i].SetSnowBallMustDie( );
				m_NpcList[i].SendMessage("EffectAttackDamaged",m_iBaseValue, SendMessageOptions.DontRequireReceiver);
				m_NpcList[i].GETAnimator.Resume();
				// 넉백
				UtilManager.TakeKnockBack(m_NpcList[i].gameObject, KnockBackDir.KnockBack_RightDiagonal, 3.0f, 3.0f);
				//피격 이펙트
				UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", m_NpcList[i].transform.position);
				//스킬 이펙트
				GameObject effectObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", m_NpcList[i].Position + new Vector3(0.0f, 0.0f, 0.0f));
				effectObj.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(15.0f, 120.0f);
				isDamaged = true;
			}
		}
		
		if(BossObject && BossObject.gameObject.activeSelf && !BossObject.DieConfirm( ) )
		{
			BossObject.SendMessage("EffectAttackDamaged", m_iBaseValue, SendMessageOptions.DontRequireReceiver);
			BossObject.GETColor = Color.white;
			BossObject.enabled = true;
			BossObject.GETAnimator.Resume();
			GameObject effectObj = UnitySingleton<EffectManager>.instance.ShowEffect("Public_Punch", BossObject.Position + new Vector3(0.0f, 0.0f, 0.0f));
			effectObj.transform.localEulerAngles = Vector3.forward * MathHelper.GetProbability(15.0f, 120.0f);
			isDamaged = true;
		}

		return isDamaged;
	}

	/// <summary>
	/// 몬스터 검색
	/// </summary>
	protected void ActiveSearch()
	{
		// NPC 리스트 초기화
		if( m_NpcList == null )
		{
			// ActiveSearch must run before the damage and animation methods, because it is where
			// both lists get created.
			m_NpcList = new List<NPCBehavior>();
		}
		
		m_NpcList.Clear();
		
		Transform npcGroupTransform = Singleton<Groups>.instance.GETNPCGroup.transform;
		for(int i = 0; i < npcGroupTransform.childCount; i++)
		{
			Transform npcTrans = npcGroupTransform.GetChild(i);
			if(npcTrans.gameObject != null && npcTrans.gameObject.activeSelf)
			{
				NPCBehavior npc = npcTrans.GetComponent<NPCBehavior>();
				// Only active, living children of the NPC group whose PositionX lies strictly
				// between m_NpcStartRange and m_NpcEndRange are taken. With the defaults of -1 and
				// 12, an NPC at x = 12 is left out. Their animators stay stopped until a damage
				// pass resumes them.
				if(npc != null && !npc.DieConfirm() && npc.PositionX > m_NpcStartRange && npc.PositionX < m_NpcEndRange)
				{
					m_NpcList.Add( npc );
					npc.GETAnimator.Stop();
				}
			}
		}
		
		if( m_BarricadeBoxList == null )
		{
			m_BarricadeBoxList = new List<BarricadeBoxBehaviorInfo>();
		}
		m_BarricadeBoxList.Clear();			
		
		switch(UnitySingleton<DataManager>.instance.GETGameMode)
		{
		// Barricade boxes are collected only in Infinity mode, from the manager's active pool
		// entries whose x is left of GETStartPosX. In every other mode the box list stays empty,
		// so the box loops do nothing.
		case GameMode.Infinity:
			{
				BarricadeManager box = UnitySingleton<BarricadeManager>.instance;
				List<PoolItem> boxList = box.ActvieList;
				float startPosX = box.GETStartPosX;
				
				for(int i = boxList.Count, j = 0; i > j; j++)
				{
					BarricadeBoxBehaviorInfo boxInfo = boxList[j].GetComponent<BarricadeBoxBehaviorInfo>();
					if(boxInfo != null)
					{
						if(boxInfo.Position.x < startPosX)
						{
							m_BarricadeBoxList.Add(boxInfo);
							boxInfo.Animator.Stop();
						}
					}
				}
			}
			break;
		}
		
		// The boss is frozen whenever one exists, with no range check.
		if(BossObject)
		{
			BossObject.GETAnimator.Stop();
		}
	}

	/// <summary>
	/// 데미지 애니메이션
	/// </summary>
	/// <param name='changeColor'>
	/// 변경할 색상
	/// </param>
	public virtual void DamageAnimation(Color changeColor)
	{
		// Plays Damaged on each collected NPC that is still alive, unflips its sprite and applies
		// the tint. The boss gets receiveSuperAttack with the same color, and the damage passes
		// later set the boss back to white.
		for(int i = m_NpcList.Count, j = 0; i > j; j++)
		{
			NPCBehavior npc = m_NpcList[j];
			if(npc != null && !npc.DieConfirm())
			{
				TK2DHelper.PlayAnimation(npc.gameObject, "Damaged");
				npc.GETSprite.FlipX = false;
				npc.GETColor = changeColor;
			}
		}

		if(BossObject)
		{
			UtilManager.CallFunctionFromTarget(BossObject.gameObject, "receiveSuperAttack", changeColor);
			BossObject.GETColor = changeColor;
		}
	}
}
