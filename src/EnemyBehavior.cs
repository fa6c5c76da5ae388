/*
 * Handles how an enemy takes a hit. Each attack-specific wrapper passes into AttackDamagedProcess,
 * which runs DamageProcess. On a registered hit it resumes a paused animator and calls the
 * matching virtual reaction hook. DamageProcess fires the weapon view effect, lets PlayDamageSound
 * show the floating number and the critical effect, then applies the damage through TakeDamaged.
 * SetCritical sets the critical flag and the next PlayDamageSound consumes it, so it must be set
 * before the hit it belongs to.
 */
using UnityEngine;
using LANVAREX;

public class EnemyBehavior : CharacterBehavior 
{
    #region Variant

    public bool isNotUseKnockBack;
    protected bool isCritical;
    protected bool isDamagedDisplay = true;

    Transform m_Weapon;
    /// <summary>
    /// Looks up a child named "Weapon" on first use and caches it; while no such child exists, the
    /// lookup repeats on every read.
    /// </summary>
    public Transform GetWeapon
    {
        get
        {
            if(m_Weapon == null)
            {
                m_Weapon = transform.FindChild("Weapon");
            }
            return m_Weapon;
        }
    }

    #endregion

    #region Attack Function

    /// <summary>
    /// The wrappers differ only in the index, the hook and the jump flag: index 0 for the first two
    /// combo hits and 1 for the others, passed through to PlayDamageSound.
    /// </summary>
    private bool Attack1Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 0, PlayAttack1DamageAction);
    }

    protected virtual void PlayAttack1DamageAction()
    {

    }

    private bool Attack2Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 0, PlayAttack2DamageAction);
    }

    protected virtual void PlayAttack2DamageAction()
    {

    }

    private bool Attack3Damaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayLastDamagedAction);
    }

    protected virtual void PlayLastDamagedAction()
    {

    }

    private bool Jump1AttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedJump1Action, true);
    }

    protected virtual void PlayDamagedJump1Action()
    {

    }

    private bool Jump2AttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedJump2Action, true);
    }

    protected virtual void PlayDamagedJump2Action()
    {

    }

    private bool EffectAttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedEffectAction, true);
    }

    protected virtual void PlayDamagedEffectAction()
    {

    }

    private bool SkillAttackDamaged(int attackDamaged)
    {
        return AttackDamagedProcess(attackDamaged, 1, PlayDamagedSkillAction, true);
    }

    protected virtual void PlayDamagedSkillAction()
    {

    }

    /// <summary>
    /// Returns true only when the enemy is alive and TakeDamaged accepted the hit. The animator is
    /// resumed before the hook so the reaction clip can play, and a null hook is skipped.
    /// </summary>
    protected virtual bool AttackDamagedProcess(int attackDamaged, int index, System.Action funtion, bool isJump = false)
    {
        if(isLiving && DamageProcess(attackDamaged, index))
        {
            if(GETAnimator != null && GETAnimator.Paused)
            {
                GETAnimator.Resume();
            }

            if(funtion != null)
            {
                funtion();
            }
            return true;
        }
        return false;
    }

    private bool DamageProcess(int attackDamaged, int index)
    {
        Singleton<CommandManager>.instance.Excute(PCWeaponBehavior.ViewEffect);
        // The returned value replaces the damage, so an override can change what TakeDamaged
        // receives; the base version returns it unchanged.
        attackDamaged = PlayDamageSound(attackDamaged, index);
        if(TakeDamaged(attackDamaged))
        {
            return true;
        }
        return false;
    }

    #endregion

    protected virtual int PlayDamageSound(int damagedValue, int index)
    {
        // The number is shown only when it is below HorseEventShowEffect.HorseDamage and display
        // is enabled; a critical 120 reads "Chritical\n120".
        bool isDamageCheck = damagedValue < HorseEventShowEffect.HorseDamage;
        if(isDamageCheck && isDamagedDisplay)
        {
            GetDisplayDamaged.GetText.Add(string.Format("{0}{1}", isCritical ? "Chritical\n" : string.Empty, damagedValue),Color.white,
                                          0.1f,CustomColor.NguiDamageGradiantLow,CustomColor.NguiDamageGradiantTop); 
        }

        if(isCritical)
        {
            UnitySingleton<EffectManager>.instance.ShowEffect("Public_CutChritical", UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position, 1.2f);
        }

        // Resetting here makes a critical apply to a single hit only.
        isCritical = false;

        return damagedValue;
    }

    void SetCritical()
    {
        isCritical = true;
    }
}
