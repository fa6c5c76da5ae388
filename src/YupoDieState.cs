/*
 * Boss death state. After the base entry, it waits for the length of the Die clip, then starts the
 * AlphaEventBegin coroutine by name.
 */
using UnityEngine;

public class YupoDieState : BossDieState
{
    // 상태 진입
    public override void OnEnter(System.Action callback)
    {
        base.OnEnter(callback);

        Invoke("YuPoDieEvent", TK2DHelper.SecondFromAnimationFrame(gameObject, "Die"));       
    }

    void YuPoDieEvent()
    {
        CancelInvoke("YuPoDieEvent");

        StartCoroutine("AlphaEventBegin");
    }

    // 상태 떠나기
    public override void OnLeave(System.Action callback)
    {
        base.OnLeave(callback);
    }
}
