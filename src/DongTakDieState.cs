/*
 * Runs a boss's death: on entry it sets the fade rate, starts a rolling camera shake, routes
 * animation frame events to coin throwing and shake stop, plays an explosion, then starts the fade
 * after the Die clip's length.
 */
using UnityEngine;

public class DongTakDieState : BossDieState {
    public DongTakDieState() {}

    protected override void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        if (arg2.frames[arg3].eventInfo == "Coin") {
            ///< 보스 코인이미지 소환
            this.StartCoroutine("ThrowCoins");
        }
        else if (arg2.frames[arg3].eventInfo == "CameraStop") {
            UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
        }
    }

    public override void OnEnter(System.Action callback) {

        alphaMinus = 0.01f;

        base.OnEnter(callback);

        UnitySingleton<CameraController>.instance.CameraShakeStart(LANVAREX.CameraShakeType.Roll, true);

        // Assignment replaces any handler already set on the animator.
        UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationEventTriggered = this.BossCoinTrigger;

        PlayBossBombEvent(transform.position, 200, 0.05f, 0.05f, true, null);

        // Delay equals the Die clip's duration, so fading begins once it finishes.
        this.Invoke("DongTakDieEvent", TK2DHelper.SecondFromAnimationFrame(this.gameObject, "Die"));
    }

    protected override float YHeightConvert(float convertPos = 0) {
        // Adds a 0.5 offset before the base conversion, so 0 becomes 0.5.
        return base.YHeightConvert(convertPos + 0.5f);
    }

    /// <summary>
    ///  돌이 폭파될때
    /// </summary>
    private void DongTakDieEvent() {

        // Clears any pending call so the fade starts only once.
        this.CancelInvoke("DongTakDieEvent");

        this.StartCoroutine("AlphaEventBegin");
    }

    public override void OnLeave(System.Action callback) {
        base.OnLeave(callback);
    }
}
