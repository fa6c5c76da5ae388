/*
 * Wraps a super-attack button as a command whose Excute starts the button's cooldown and returns
 * true, or returns false when no button was given.
 */
using UnityEngine;

internal class SuperAttackCooldownCommand : Command
{
    private UISuperAttackButton mButton;

    public SuperAttackCooldownCommand(UISuperAttackButton button)
    {
        mButton = button;
    }

    public override bool Excute()
    {
        if (mButton == null)
            return false;
        mButton.CoolDownEventStart();

        return true;
    }
}
