/*
 * Shakes a transform by writing offsets from shared delta lists into a Delta vector, which
 * LateUpdate applies to the position. StartShake picks a target instance, records its position and
 * starts a coroutine looked up by the name "<type name>Routine", so each subclass supplies the
 * routine that matches its own class name. The routine rewrites Delta every GETShakeDelay seconds.
 * StopShake, either at once or after a delay, zeroes Delta, stops the target's coroutines and may
 * restore the recorded position. The static isShake flag and the static delta lists are shared by
 * all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectShakeBase : MonoBehaviour
{
    public float shakeDelay = 0.02f;
    /// <summary>
    /// Every list entry is multiplied by this through GETShakeMuliply; with 10, an entry of -0.009
    /// becomes an offset of -0.09.
    /// </summary>
    public float notRevertShakeScaling = 10f;
    /// <summary>
    /// Used only when isRevertBasePos is set, as a second scale on top of the GETShakeMuliply
    /// scaling already in Delta.
    /// </summary>
    public float revertShakeScaling = 1f;

    public float[] shakeDeltaX;
    public float[] shakeDeltaY;

    public bool isRevertBasePos = false;
    public bool isLoopShake = false;
    /// <summary>
    /// When it is at least 0.01, it overrides the delay passed to StopShake and makes looping
    /// starts schedule their own stop.
    /// </summary>
    public float shakeTime = 0;

    /// <summary>
    /// These lists are static, so every shake component reads and overwrites the same lists, and
    /// Init on any instance replaces what another instance set.
    /// </summary>
    private static List<float> ShakeDeltasX = null;
    private static List<float> ShakeDeltasY = null;

    /// <summary>
    /// Built in Init from the runtime type name (HorizontalShake gives HorizontalShakeRoutine) and
    /// used to start and stop that coroutine by name.
    /// </summary>
    private string m_IEnumeratorName;
    ObjectShakeBase currentCameraShake;
    private Vector3 m_basePosition;
    /// <summary>
    /// The running routine writes this offset, and LateUpdate moves the object only while it is
    /// nonzero.
    /// </summary>
    private Vector3 Delta = Vector3.zero;


    /// <summary>
    /// One static flag for all instances: it is set when a guarded start begins and cleared when a
    /// routine finishes or AllStopShake runs.
    /// </summary>
    public static bool isShake = false;

    public List<float> GETShakeDeltasX
    {
        get
        {
            if (ShakeDeltasX == null)
            {
                ShakeDeltasX = new List<float>();
            }
            return ShakeDeltasX;
        }
    }

    public List<float> GETShakeDeltasY
    {
        get
        {
            if (ShakeDeltasY == null)
            {
                ShakeDeltasY = new List<float>();
            }
            return ShakeDeltasY;
        }
    }

    public float GETShakeMuliply
    {
        get
        {
            return notRevertShakeScaling;
        }
    }

    public float GETShakeDelay
    {
        get
        {
            return shakeDelay;
        }
    }

    public float SETShakeDelay
    {
        set
        {
            shakeDelay = value;
        }

    }

    protected Vector3 GETDelta
    {
        get
        {
            return Delta;
        }
    }

    #region Delta
    protected float GETDeltaX
    {
        get
        {
            return Delta.x;
        }
        set
        {
            Delta.x = value;
        }
    }

    protected float GETDeltaY
    {
        get
        {
            return Delta.y;
        }
        set
        {
            Delta.y = value;
        }
    }
    #endregion

    void Awake()
    {
        Init();
    }

    #region Init and SetShakeDeltas

    /// <summary> 해당리스트에 shake 배열을 연결시킨다.</summary>
    void SetShakeDeltas(List<float> list, float[] array)
    {
        // Appends without clearing, so callers clear the list first; otherwise the old entries
        // stay in front.
        int arraySize = array.Length;
        for (int i = 0; i < arraySize; ++i)
        {
            list.Add(array[i]);
        }
    }

    /// <summary> shake 값 초기화</summary>
    protected virtual void Init()
    {
        m_IEnumeratorName = string.Format("{0}Routine", GetType().Name);

        float[] StartdeltasX = new float[] { 0, -0.009f, 0.009f, 0, -0.009f, 0.009f, 0, -0.009f, 0.009f };
        float[] StartdeltasY = new float[] { -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f };

        // Shake Value 설정
        GETShakeDeltasX.Clear();
        // Both lists get nine entries, so routines that index Y with the X count stay in range.
        SetShakeDeltas(GETShakeDeltasX, StartdeltasX);
        GETShakeDeltasY.Clear();
        SetShakeDeltas(GETShakeDeltasY, StartdeltasY);
    }

    /// <summary> 초기화 이후에 셰이킹 배열을 만든다. </summary>
    /// <param name='deltasX'> x 축에 들어가는 값 </param>
    /// <param name='deltasY'> y 축에 들어가는 값 </param>
    public void SetStartShakeDelta(float[] deltasX, float[] deltasY)
    {
        // Replaces the shared lists for every instance. RollingShake reads Y with indices up to
        // the X count, so deltasY must be at least as long as deltasX.
        GETShakeDeltasX.Clear();
        SetShakeDeltas(GETShakeDeltasX, deltasX);
        GETShakeDeltasY.Clear();
        SetShakeDeltas(GETShakeDeltasY, deltasY);
    }

    /// <summary> 셰이킹 배열을 끝낸다.  </summary>
    public void SetEndShakeDelta()
    {
        float[] EnddeltasX = new float[] { 0, -0.009f, 0.009f, 0, -0.009f, 0.009f, 0, -0.009f, 0.009f };
        float[] EnddeltasY = new float[] { -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f };

        // Shake Value 설정
        GETShakeDeltasX.Clear();
        SetShakeDeltas(GETShakeDeltasX, EnddeltasX);
        GETShakeDeltasY.Clear();
        SetShakeDeltas(GETShakeDeltasY, EnddeltasY);
    }

    #endregion

    #region Start End

    /// <summary> 특정 셰이킹 OBJ에 셰이킹을 시작합니다.  </summary>
    public void StartShake(ObjectShakeBase shakeType, bool isShakeLoop = false)
    {
        // Because isShake is static, a second start is ignored while any instance is shaking.
        if (isShake)
        {
            return;
        }

        isShake = true; // 셰이크 할때는 다른 셰이크는 하지 못한다.

        // The stop is scheduled before the loop begins, so a looping shake ends after shakeTime
        // seconds.
        if (isShakeLoop == true && shakeTime >= 0.01f)
            StopShake(shakeTime);

        try
        {

            // A null target is turned into the caught exception, so isShake is cleared again
            // instead of staying set.
            if (shakeType == null)
            {
                throw new System.NullReferenceException();
            }

            StartShakeConfirm(shakeType, isShakeLoop);
        }
        catch (System.NullReferenceException ex)
        {
            Debug.LogError(ex.Message);

            isShake = false;
        }
    }

    /// <summary>
    /// Unlike the other overload, this one neither checks nor sets isShake, and it always shakes
    /// this instance.
    /// </summary>
    public void StartShake(float shakeStopTime, bool isShakeLoop = false)
    {
        // With looping, a stop is scheduled when either the argument or shakeTime is at least
        // 0.01; StopShake then prefers shakeTime.
        if (isShakeLoop == true && (shakeStopTime >= 0.01f || shakeTime >= 0.01f))
            StopShake(shakeStopTime);

        StartShakeConfirm(this, isShakeLoop);

        try
        {
            if (this == null)
            {
                throw new System.NullReferenceException();
            }

            StartShakeConfirm(this, isShakeLoop);
        }
        catch (System.NullReferenceException ex)
        {
            Debug.LogError(ex.Message);

            StartShakeConfirm(this, isShakeLoop);
        }
    }

    /// <summary> 셰이킹 대상을 정하고 시작한다. </summary>
    void StartShakeConfirm(ObjectShakeBase shakeType, bool isShakeLoop)
    {
        currentCameraShake = shakeType;
        currentCameraShake.ShakeStart(isShakeLoop);
        // The position is read after ShakeStart. The routine only writes Delta and the move
        // happens in LateUpdate, so the recorded value is the unshaken position.
        m_basePosition = currentCameraShake.transform.position;
    }

    /// <summary> 셰이킹 시작부분 코루틴 </summary>
    protected virtual void ShakeStart(bool isShakeLoop)
    {
        this.isLoopShake = isShakeLoop;

        // Stopping by name first means a restart replaces a running routine instead of leaving two
        // routines that both write Delta.
        StopCoroutine(m_IEnumeratorName);
        StartCoroutine(m_IEnumeratorName);
    }

    /// <summary> 셰이킹 끝부분 코루틴 </summary>
    public virtual void StopShake(float time = 0f)
    {
        // Example: shakeTime 0.5 with time 0 stops after 0.5 s, while both values below 0.01 stop
        // at once.
        if (shakeTime >= 0.01f)
        {
            time = shakeTime;
        }

        if (time >= 0.01f)
        {
            Invoke("AllStopShake", time);
        }
        else
        {
            AllStopShake();
        }
    }

    /// <summary> 셰이킹 전체를 멈춘다 </summary>
    void AllStopShake()
    {
        isLoopShake = false;
        // Restores the position captured in StartShakeConfirm, on the target if there is one and
        // otherwise on this object.
        if (isRevertBasePos)
        {
            (currentCameraShake != null ? currentCameraShake.transform : transform).position = m_basePosition;
        }

        Delta = Vector3.zero;
        if (currentCameraShake != null)
        {
            // Stopping the routine on the object that runs it skips the routine's own cleanup at
            // its end, so isShake is cleared below instead.
            currentCameraShake.StopAllCoroutines();
            currentCameraShake.Delta = Vector3.zero;
        }
        else
        {
            StopAllCoroutines();
        }

        isShake = false;
    }

    #endregion

    /// <summary> 배열이 최고치가 되었을 시에 값을 리셋  </summary>
    protected int ResetShake(int count, int i)
    {
        // Trace with count 9: at i = 8 this returns 0 and the caller's ++i makes it 1, so later
        // loop passes run indices 1 to 8.
        if (i == count - 1)
        {
            i = 0;
        }
        return i;
    }

    protected virtual void LateUpdate()
    {
        DoLateUpdatePosition();
    }

    /// <summary> 흔들리는 위치 값을 조정 </summary>
    protected virtual void DoLateUpdatePosition()
    {
        if (GETDelta != Vector3.zero)
        {
            if (isRevertBasePos)
            {
                // Places the object absolutely from the recorded base, so offsets do not pile up;
                // this needs currentCameraShake set on this instance.
                currentCameraShake.transform.position = m_basePosition + (GETDelta * revertShakeScaling);
            }
            else
            {
                // A relative move: while Delta stays nonzero, the same offset is added again every
                // frame.
                transform.position += GETDelta;
            }
        }
    }
}
