/*
 * A ring of snowflake projectiles cast either against monsters and the boss, or against the player
 * when attackTarget is Player. AwakeInit sets the shot count and damage, and builds m_SnowList
 * from the template plus loaded copies. ShowEffect plays a start animation whose frame event
 * spreads the flakes around the ring; after m_WageTime the ring starts spinning and a one-shot
 * callback runs. While the game runs and shots remain, each Update moves the effect to its anchor
 * and gives at most one free flake to one new in-range target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LANVAREX;

public class Skill_IceBlot : Skill_Base
{
    public SnowFlake m_SnowFlake;
    public tk2dSpriteAnimator m_StartAnimation;

    private Transform playerTran;
    private Transform bossTran;
    public IceBoltAttackTarget attackTarget = IceBoltAttackTarget.None;

    public float m_AttackDistanceX = 8f;
    public float m_PlayerUPPosY = 3;
    public float m_RotateSpeed = 100f;
    public float m_WageTime = 1f;
    public float m_WageSpeed = 1f;

    private List<SnowFlake> m_SnowList = new List<SnowFlake>();
    private List<Transform> m_TargetList = new List<Transform>();
    private int m_shotCount;
    private float m_Angle;
    
    private bool m_isRotateStart;
    public int boltNumber;
    private Action callBack;


    protected override void AwakeInit()
    {
        // Player mode reads its values straight from the equipped skill card instead of calling
        // base.AwakeInit. When a boss exists, the boss's attack damage replaces m_fSubValue, which
        // DamageProcess passes to each flake as damage.
        if (attackTarget == IceBoltAttackTarget.Player)
        {
            m_TresureInfo = UnitySingleton<EquipItemManager>.instance.GetEquipingSkillCard();
            m_iBaseValue = (int)m_TresureInfo.tresure_Value1;
            m_fSubValue = m_TresureInfo.tresure_Value2;
            m_fMaxValue = m_TresureInfo.max_Tresure_Value;
            if (InGamePlayManager.instance.GETBossBehavior != null)
            {
                m_fSubValue = InGamePlayManager.instance.GETBossBehavior.GETStatInfo.GETAttackDamage();
            }
        }
        else
        {
            base.AwakeInit();
        }

        // A positive boltNumber overrides the flake count. m_iBaseValue is both the number of
        // shots per cast and the ring size, so 6 bolts give m_Angle 60 and flakes at 0, 60 … 300
        // degrees.
        if (boltNumber > 0)
        {
            m_iBaseValue = boltNumber;
        }
        m_SnowList.Add(m_SnowFlake);
        // The template is flake 0, so m_iBaseValue - 1 copies are loaded, and any copy that fails
        // to load is not added.
        for (int i = 1; i < m_iBaseValue; i++)
        {
            GameObject snowObj = UnitySingleton<ResourceManager>.instance.LoadPrefap(m_SnowFlake.gameObject, gameObject, m_SnowFlake.transform.position);
            if (snowObj)
            {
                m_SnowList.Add(snowObj.GetComponent<SnowFlake>());
            }
        }

        m_Angle = 360f / m_iBaseValue;

        // effect trigger setup
        m_StartAnimation.AnimationEventTriggered = null;
        m_StartAnimation.AnimationEventTriggered = SnowViewTigger;

        m_StartAnimation.AnimationCompleted = null;
        m_StartAnimation.AnimationCompleted = SnowCompleted;
    }
    protected override void Init()
    {
        base.Init();
        playerTran = InGamePlayManager.instance.GetPlayer.transform;
        if (InGamePlayManager.instance.GETBoss != null)
        {
            bossTran = InGamePlayManager.instance.GETBoss.transform;
        }
    }

    public void SetActionCallBack(Action response = null)
    {
        if(response != null)
        {
            // A null response is ignored, so any earlier callback is kept.
            callBack = null;
            callBack = response;
        }
    }


    protected override void Update()
    {
        base.Update();
        if (InGamePlayManager.instance.GETAllGameStateRun && m_shotCount < m_iBaseValue)
        {
            switch (attackTarget)
            {
                case IceBoltAttackTarget.Player:
                    // Player mode anchors the effect 1.5 units above the boss. A shot is tried
                    // only while the player is not in the damaged state and GETIsSnowFlakeHide is
                    // true. A successful shot sets that flag false, so the next shot waits until
                    // the flag is true again.
                    Position = Vector3.right * bossTran.position.x + Vector3.up * (bossTran.position.y + 1.5f);
                    if (!InGamePlayManager.instance.GetPlayer.GETIsDamagedSwitch && InGamePlayManager.instance.GETIsSnowFlakeHide)
                    {
                        if (DamageProcess(InGamePlayManager.instance.GetPlayer.transform))
                        {
                            return;
                        }
                    }
                    break;
                case IceBoltAttackTarget.Enemy:
                    Position = playerTran.position + Vector3.up * m_PlayerUPPosY;
                    List<PoolItem> mosterList = UnitySingleton<MonsterMananger>.instance.ActvieList;
                    int length = mosterList.Count;
                    for (int i = 0; i < length; i++)
                    {
                        Transform monster = mosterList[i].transform;
                        if (DamageProcess(monster))
                        {
                            return;
                        }
                    }
                    // The boss is tried only when no monster took a flake this frame. It is hit
                    // through its "Head" or "Body" child, chosen by isBeHead, and isBoss makes
                    // DamageProcess read stats from that child's parent.
                    if (BossObject && !m_TargetList.Contains(BossObject.transform))
                    {
                        Transform bossTarget = BossObject.transform.FindChild(BossObject.isBeHead ? "Head" : "Body");
                        DamageProcess(bossTarget, true);
                    }
                    break;
            }
        }
        if (m_isRotateStart)
        {
            // Once Rotate has run, the ring spins around z at m_RotateSpeed degrees per second.
            transform.localEulerAngles += Vector3.forward * Time.deltaTime * m_RotateSpeed;
        }
    }

    public override void ShowEffect()
    {
        // Only Enemy mode runs the base ShowEffect.
        if(attackTarget == IceBoltAttackTarget.Enemy)
        {
            base.ShowEffect();
        }
        UnitySingleton<AudioManager>.instance.PlaySound("IceSnowLadiesIceCreate", false, 0f);
        // Clearing the targets and the shot count lets each cast pick its targets anew.
        m_TargetList.Clear();
        m_isRotateStart = false;
        m_shotCount = 0;
        m_StartAnimation.gameObject.SetActive(true);
        m_StartAnimation.Play();
    }

    private SnowFlake GetSnow()
    {
        // Returns the first active flake that is not already targeting, in list order, or null
        // when none is free.
        for (int i = 0; i < m_iBaseValue; i++)
        {
            if (m_SnowList[i].gameObject.activeSelf && !m_SnowList[i].IsTargeting)
            {
                return m_SnowList[i];
            }
        }
        return null;
    }

    private void RemoveTarget(Transform target)
    {
        if (m_TargetList.Contains(target))
        {
            m_TargetList.Remove(target);
        }
    }

    private bool DamageProcess(Transform Tran, bool isBoss = false)
    {
        if (Tran == null)
        {
            return false;
        }
        CharacterStatInfo statInfo = (isBoss ? Tran.parent : Tran).GetComponent<CharacterStatInfo>();
        // A target is skipped if it was already hit this cast, if its world x is outside 0 to
        // m_AttackDistanceX, or if its health is zero or less. With the default of 8, a monster at
        // x 9 is skipped.
        if (m_TargetList.Contains(Tran) || Tran.position.x < 0 || Tran.position.x > m_AttackDistanceX || statInfo.GetHealth <= 0)
        {
            return false;
        }

        SnowFlake snow = GetSnow();
        bool isAlly = false;

        switch (attackTarget)
        {
            case IceBoltAttackTarget.Player:
                isAlly = true;
                break;
            case IceBoltAttackTarget.Enemy :
                isAlly = false;
                break;
        }
        // A shot counts, and the target is recorded, only when Shot returns true. isAlly is true
        // in Player mode.
        if (snow && snow.Shot(isAlly, Tran, (int)m_fSubValue, m_shotCount, m_Velocity, statInfo))
        {
            InGamePlayManager.instance.GETIsSnowFlakeHide = false;
            m_shotCount++;
            m_TargetList.Add(Tran);
            return true;
        }
        return false;
    }

    private void SnowViewTigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        float angle = 0f;
        for (int i = 0; i < m_iBaseValue; i++)
        {
            // Each flake gets its own ring angle plus the shared spread time and speed.
            m_SnowList[i].Active(angle, m_WageTime, m_WageSpeed);
            angle += m_Angle;
        }
        Invoke("Rotate", m_WageTime);
    }

    private void Rotate()
    {
        // callBack is cleared after it runs, so a response set through SetActionCallBack fires
        // once, when rotation starts.
        if(callBack != null)
        {
            callBack();
			callBack = null;
        }
        m_isRotateStart = true;
    }

    private void SnowCompleted(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // The start-animation object is switched off when its clip completes.
        arg1.gameObject.SetActive(false);
    }

    private void HideCheck(int index)
    {
        // The effect hides only when index equals the flake count and all m_iBaseValue shots have
        // been counted.
        if (index == m_iBaseValue)
        {
            if (m_iBaseValue == m_shotCount)
            {
                HideEffect();
            }
        }
    }

    public void AllHideSnowBall()
    {
        for (int i = 0; i < m_SnowList.Count; i++)
        {
            if (m_SnowList[i] != null)
            {
                m_SnowList[i].gameObject.SetActive(false);
            }
        }
    }

    private void NotDamageCount()
    {
        // Lowering the count reopens the Update condition m_shotCount < m_iBaseValue, so another
        // shot can be made.
        m_shotCount--;
    }
}
