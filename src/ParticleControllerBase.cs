/*
 * Base for effects that follow a target Transform: ParticlePositionFlush starts PositionSetting,
 * which copies the target's x and y, plus an offset, onto this object every frame. When the target
 * is destroyed or deactivated, PositionSetting calls ParticleDeActivate so subclasses can react.
 * Awake, OnEnable, Start and OnDestroy forward to virtual hooks, and OnThisDestroy stops all
 * coroutines, so overrides should call base.
 */
using UnityEngine;
using System.Collections;

public class ParticleControllerBase : MonoBehaviour {

    /// <summary>
    /// Hides the inherited transform property; Awake and OnEnable refresh it, so PositionSetting
    /// moves this object's own Transform.
    /// </summary>
    private Transform transform = null;
    protected Transform targetObject = null;

    private bool isBack = false;

    protected Vector3 rightCache = Vector3.right;
    protected Vector3 upCache = Vector3.up;
    protected Vector3 forwardCache = Vector3.forward;

    void Awake()
    {
        transform = base.transform;
        AwakeInit();
    }

    protected virtual void AwakeInit()
    {

    }

    void OnEnable()
    {
        transform = base.transform;
        OnThisEnable();
    }

    protected virtual void OnThisEnable()
    {

    }

    void Start()
    {
        Init();
    }

    protected virtual void Init()
    {

    }

    /// <summary>
    /// 이팩트의 위치를 재조정해준다. 
    /// Target이 되는 gameObject의 상단에 나오게 되어있음.
    /// </summary>
    /// <param name="target">위치 조정을 해줄 대상</param>
    /// <param name="isBackShow">UI 높이에 맞춰줄지의 여부</param>
    public void ParticlePositionFlush(Transform target, bool isBackShow = false)
    {
        isBack = isBackShow;
        if (target != null && gameObject != null && gameObject.activeSelf)
        {
            // forwardCache multiplied by zero is the zero vector, so rotation resets before
            // following starts.
            transform.localEulerAngles = forwardCache * 0.0f;
            targetObject = target;
            if (targetObject)
            {
                StartCoroutine(PositionSetting(targetObject, Vector3.zero));
            }
        }
    }

    /// <summary>
    /// 이펙트의 위치를 재조정해준다.
    /// </summary>
    /// <param name="target">위치 조정을 해줄 대상</param>
    /// <param name="showPos">대상 Transform 위치에서의 보정치</param>
    public void ParticlePositionFlush(Transform target, Vector3 showPos)
    {
        isBack = false;
        if (target != null && gameObject != null && gameObject.activeSelf)
        {
            transform.localEulerAngles = forwardCache * 0.0f;
            targetObject = target;
            if (targetObject)
            {
                StartCoroutine(PositionSetting(targetObject, showPos));
            }
        }
    }

    protected IEnumerator PositionSetting(Transform target, Vector3 showPos)
    {
        if(gameObject != null)
        {
            while(target != null && target.gameObject.activeSelf)
            {
                if(transform != null && target != null && target.gameObject.activeSelf)
                {
                    // isBack is a field read every frame, so a later flush changes the depth of
                    // any coroutine still running. With the target at (3,2) and showPos (0,1), and
                    // the cache vectors at their unit defaults, the result is (3,3,0) when isBack
                    // is set and (3,3,-1005) otherwise.
                    if (isBack)
                    {
                        transform.position = rightCache * (target.position.x + showPos.x) + upCache * (target.position.y + showPos.y) + forwardCache * 0.0f;
                    }
                    else
                    {
                        transform.position = rightCache * (target.position.x + showPos.x) + upCache * (target.position.y + showPos.y) + forwardCache * -1005.0f;
                    }
                }                
                yield return null;
            }
            // Runs once the loop exits because the target is gone or inactive.
            ParticleDeActivate();
        }
    }

    protected virtual void ParticleDeActivate()
    {

    }

    void OnDestroy()
    {
        OnThisDestroy();
    }

    protected virtual void OnThisDestroy()
    {
        StopAllCoroutines();
    }

}
