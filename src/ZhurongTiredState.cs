/*
 * Plays the "Tired" clip whenever the boss enters its tired state.
 */
using UnityEngine;
using LANVAREX;

public class ZhurongTiredState : CharacterStateRoot
{
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
        TK2DHelper.PlayAnimation(this.gameObject, "Tired");
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
