/*
 * Controls Unity's global Time.timeScale in two ways. SetGameSpeed maps each listed game-speed
 * value to a fixed scale, and ControlGameSpeed applies one of these for a while through a
 * coroutine and then returns to normal speed. PlaySlowMotion starts a two-phase sequence that
 * Update drives each frame: the game is frozen for a set number of real seconds, then runs at a
 * reduced scale for a second span. After that, ResetSlowMotion restores a scale of 1 and the
 * optional callback runs. Both phases are timed with Time.realtimeSinceStartup, which keeps
 * counting while timeScale is 0.
 */
using System;
using System.Collections;

using UnityEngine;

/// <summary>
/// <para>時間の管理をするマネージャー</para>
/// <para>例えば ：　Time.timeScale の変化</para>
/// <para>          慢性モーションの再生</para>
/// </summary>
public class CustomTimeManager : UnitySingleton<CustomTimeManager>
{
	#region 変数
	//=====================================================
	//		慢性モーションの再生
	//=====================================================
	/// <summary>
	/// 慢性モーションの終わるコールバック関数
	/// </summary>
	private Action endFunc;

	/// <summary>
	/// 慢性モーションのフラグかどうか
	/// </summary>
	private bool isSlowMotion = false;

	// 慢性モーションを始める時間
	private float mStartTime = 0;

	// 慢性モーションの再生する時間
	private float mSlowMotionTime = 0;

	// 停止モーションの再生する時間
	private float mStopMotionTime = 0;

	// 停止モーションを始める時間
	private float mStartStopTime = 0;

	// 停止モーションのフラグかどうか
	private bool isStopMotion = false;

	/// <summary>
	/// 慢性モーションの速度
	/// </summary>
	private float mSlowMotionTimeScale;
	#endregion
	//=====================================================
	// Awake
	//=====================================================
	protected override void AwakeInit()
	{
		// Clears the slow-motion state when the object wakes, so no sequence counts as running at
		// startup.
		base.AwakeInit();
		isSlowMotion = false;
		endFunc = null;
		mStartTime = 0;
		mSlowMotionTime = 0;
	}

	//=====================================================
	// Start
	//=====================================================
	protected override void Init()
	{
		base.Init();
	}

	//=====================================================
	//      慢性モーション
	//=====================================================
    /// <summary>
    /// Sets the game speed.
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void SetGameSpeed(LANVAREX.GameSpeed speed)
    {
        // Scales below 1 halve at each step, from 1/2 for XM0_5 down to 1/256 for XM4; scales
        // above 1 rise by 0.5 up to 4. A value with no case leaves Time.timeScale unchanged.
        switch (speed)
        {
            case LANVAREX.GameSpeed.XM4:
                Time.timeScale = 1/256f;
                break;
            case LANVAREX.GameSpeed.XM3_5:
                Time.timeScale = 1 / 128f;
                break;
            case LANVAREX.GameSpeed.XM3:
                Time.timeScale = 1 / 64f;
                break;
            case LANVAREX.GameSpeed.XM2_5:
                Time.timeScale = 1 / 32f;
                break;
            case LANVAREX.GameSpeed.XM2:
                Time.timeScale = 1 / 16f;
                break;
            case LANVAREX.GameSpeed.XM1_5:
                Time.timeScale = 1 / 8f;
                break;
            case LANVAREX.GameSpeed.XM1:
                Time.timeScale = 1 / 4f;
                break;
            case LANVAREX.GameSpeed.XM0_5:
                Time.timeScale = 1 / 2f;
                break;
            case LANVAREX.GameSpeed.X0:
                Time.timeScale = 0;
                break;
            case LANVAREX.GameSpeed.X1:
                Time.timeScale = 1;
                break;
            case LANVAREX.GameSpeed.X1_5:
                Time.timeScale = 1.5f;
                break;
            case LANVAREX.GameSpeed.X2:
                Time.timeScale = 2;
                break;
            case LANVAREX.GameSpeed.X2_5:
                Time.timeScale = 2.5f;
                break;
            case LANVAREX.GameSpeed.X3:
                Time.timeScale = 3;
                break;
            case LANVAREX.GameSpeed.X3_5:
                Time.timeScale = 3.5f;
                break;
            case LANVAREX.GameSpeed.X4:
                Time.timeScale = 4;
                break;
        }
    }

	public void ControlGameSpeed(TransformationGameSpeed info)
	{
		StartCoroutine(EnumeratorControlGameSpeed(info.Speed, info.holdingTime));
	}
	public void ControlGameSpeed(LANVAREX.GameSpeed targetSpeed, float holdingTime)
	{
        StartCoroutine(EnumeratorControlGameSpeed(targetSpeed, holdingTime));
    }
    private IEnumerator EnumeratorControlGameSpeed(LANVAREX.GameSpeed targetSpeed, float holdingTime)
    {
        SetGameSpeed(targetSpeed);
        // WaitForSeconds counts scaled time, so multiplying by the new scale makes the wait last
        // about holdingTime real seconds: XM1 (scale 1/4) with holdingTime 2 waits 0.5 scaled
        // seconds, which is 2 real seconds.
        holdingTime *= Time.timeScale;
        yield return new WaitForSeconds(holdingTime);
        // Returns to normal speed after the wait, overwriting any scale set by another call in the
        // meantime.
        SetGameSpeed(LANVAREX.GameSpeed.X1);
    }

    /// <summary>
    /// 慢性モーション
    /// </summary>
    /// <param name="setSlowMotionTime">（再）生の時間</param>
    /// <param name="setSlowMotionTimeScale">速度（0-1）</param> 
    /// <param name="callBack">終わるの後に行われる処理</param>
    /// <param name="setStopMotionTime">何秒後に動作スタート</param>
    public void PlaySlowMotion(float setStopMotionTime,float setSlowMotionTime = 3.0f, float setSlowMotionTimeScale = 0.5f, Action callBack = null)
	{
		// A call made while either phase is running is ignored, callback included.
		if (isStopMotion || isSlowMotion)
			return;

		endFunc = callBack;
		mStopMotionTime = setStopMotionTime;
		// The start of the freeze is taken from real time because scaled time stops once timeScale
		// is 0.
		mStartStopTime = Time.realtimeSinceStartup;
		Time.timeScale = 0f;
		// With the defaults, PlaySlowMotion(1) freezes for 1 real second, runs at 0.5 for 3 real
		// seconds, then returns to 1.
		mSlowMotionTime = setSlowMotionTime;
		mSlowMotionTimeScale = setSlowMotionTimeScale;
		isStopMotion = true;
	}

    void PlayStopMotionEvent()
    {
        // Switches to the slow phase once the freeze has lasted mStopMotionTime real seconds.
        if(Time.realtimeSinceStartup - mStartStopTime >= mStopMotionTime)
        {
            isStopMotion = false;
            isSlowMotion = true;
            mStartTime = Time.realtimeSinceStartup;
            Time.timeScale = mSlowMotionTimeScale;
            // The slow phase is checked at once, so a slow-motion time of zero ends the sequence
            // in the same frame.
            PlaySlowMotionEvent();
        }
    }

	void PlaySlowMotionEvent()
	{
		if (Time.realtimeSinceStartup - mStartTime >= mSlowMotionTime)
		{
            // State is reset before the callback runs, so the callback can start a new slow motion
            // without being rejected by the guard in PlaySlowMotion.
            ResetSlowMotion();
			if (endFunc != null)
            {
                endFunc();
			}
		}
	}

	// slowモーションを止め
	void ResetSlowMotion()
	{
		isSlowMotion = false;
        isStopMotion = false;
        // Forces a scale of 1 regardless of any speed set through SetGameSpeed before the
        // sequence.
        Time.timeScale = 1;
		mSlowMotionTimeScale = 1f;
        mStopMotionTime = 0f;
        mStartStopTime = 0f;
        mStartTime = 0;
        mSlowMotionTime = 0;
	}


	//=====================================================
	// Update
	//=====================================================
	void Update()
	{ 
		// Both checks run in the same frame, so the frame in which the freeze ends also evaluates
		// the slow phase.
		if(isStopMotion)
        {
            PlayStopMotionEvent();
        }
		if(isSlowMotion){
			PlaySlowMotionEvent();
		}
	}
}
