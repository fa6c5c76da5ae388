/*
 * Death sequence for the DTank boss. When the base die event stops, the tank plays its
 * counter-damaged animation and walks at 4 units per second toward x 8.8 from whichever side it is
 * on. Once it crosses that point it turns kinematic, plays the die animation, shows the bomb
 * effect, throws coins outside chapter 0, starts the alpha fade and a rolling camera shake. After
 * the fade it moves to the next stage only in chapter 0.
 */
using UnityEngine;
using LANVAREX;
using System.Collections;

public class DTankDieState : BossDieState
{
    /// <summary>
    /// X position the dying tank walks to before the die animation plays.
    /// </summary>
    private float gameStartPos = 8.8f;
    public override void OnInitialize(CharacterBehavior _parent)
    {
        base.OnInitialize(_parent);
    }

    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);
    }

    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }

    protected override void BossDieEventStart()
    {
        base.BossDieEventStart();
    }

    protected override void BossDieEventStop()
    {
        base.BossDieEventStop();

        TK2DHelper.PlayAnimation(this.gameObject, "DamagedCounter");

        EventAfterDieEventEnd();
    }

    void EventAfterDieEventEnd()
    {
        // At x 5 the tank walks right until x exceeds 8.8; at x 10 it walks left until x falls
        // below 8.8.
        if (gameObject.transform.position.x <= gameStartPos)
            StartCoroutine("DieEventEndAfterRightWalk");
        else if (gameObject.transform.position.x > gameStartPos)
            StartCoroutine("DieEventEndAfterLeftWalk");
    }

    IEnumerator DieEventEndAfterRightWalk()
    {
        while (gameObject.transform.position.x <= gameStartPos)
        {
            gameObject.transform.position += Vector3.right * 4f * Time.deltaTime;
            yield return null;
        }
        DieEvent();
    }

    IEnumerator DieEventEndAfterLeftWalk()
    {
        while (gameObject.transform.position.x >= gameStartPos)
        {
            gameObject.transform.position += Vector3.left * 4f * Time.deltaTime;
            yield return null;
        }
        DieEvent();
    }

    void DieEvent()
    {
        // Makes the rigidbody kinematic, when one is present, so physics no longer moves the body
        // during the death effects.
        if ((bool)this.rigidbody2D) this.rigidbody2D.isKinematic = true;
        TK2DHelper.PlayAnimation(this.gameObject, "Die");

        PlayBossBombEvent(gameObject.transform.position, 200, 0.2f, 0.16f);

        // Coins are thrown in every chapter except 0.
        if (UnitySingleton<DataManager>.instance.Chapter != 0)
            StartCoroutine("ThrowCoins");

        StartCoroutine("AlphaEventBegin");
        UnitySingleton<CameraController>.instance.CameraShakeStart(CameraShakeType.Roll, true);
    }

    protected override void AlphaEventEnd()
    {
        // The base fade-end step is not called; only in chapter 0 does it move to the next stage.
        if (UnitySingleton<DataManager>.instance.Chapter == 0)
            NextStageMove();
    }
}
