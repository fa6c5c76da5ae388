/*
 * Wraps a super-attack button as a command whose Excute reports whether the button's cooldown has
 * ended, returning false when no button was given.
 */
using UnityEngine;

    class SuperAttackCoolDownCheckCommand : Command
    {
    private UISuperAttackButton mButton;

    public SuperAttackCoolDownCheckCommand(UISuperAttackButton button)
    {
        mButton = button;
    }

    public override bool Excute()
    {
        if (mButton == null)
            return false;

        return mButton.IsAvailable();
    }
}
