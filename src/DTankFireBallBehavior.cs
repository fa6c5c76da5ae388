/*
 * Moves a spawned fireball effect left each frame at the speed copied from its DTank owner when
 * bound. Once the owner calls SetEnd, the fire sound is stopped the first time the fireball is
 * left of x -2. If the owner is gone or dead, it hides itself and returns to the pool.
 */
using UnityEngine;

public class DTankFireBallBehavior : MonoBehaviour
{
    private DTankBehavior dtankBehavior;
    private float fireBallMoveSpeed;
    /// <summary>
    /// Set by HideEffect, after which Update does nothing until DTankFireWallInit binds the effect
    /// again.
    /// </summary>
    private bool isDTankDie = false;

    public void DTankFireWallInit(DTankBehavior dTankBehavior)
    {
        this.dtankBehavior = dTankBehavior;
        this.isDTankDie = false;
        this.fireBallMoveSpeed = dTankBehavior.fireBallMoveSpeed;
    }

    private bool isEnd = false;
    public void SetEnd()
    {
        this.isEnd = true;
    }

    void Update()
    {
        if (!isDTankDie)
        {
            if (dtankBehavior != null)
            {
                if (dtankBehavior.DieConfirm())
                {
                    HideEffect();
                    return;
                }

                // Stops the sound once only, since isEnd is cleared here; the fireball keeps
                // moving.
                if (transform.position.x < -2 && isEnd)
                {
                    isEnd = false;
                    UnitySingleton<AudioManager>.instance.StopSound("PythonFireWall");
                }

                transform.position += Vector3.left * fireBallMoveSpeed * Time.deltaTime;
            }
            else
            {
                HideEffect();
            }
        }
    }

    public void HideEffect()
    {
        UnitySingleton<AudioManager>.instance.StopSound("PythonFireWall");

        if (this.gameObject == null) return;

        // Deactivates the object and marks the pool item inactive so the effect can be reused.
        isDTankDie = true;
        GetComponent<tk2dSpriteAnimator>().Play();
        this.gameObject.SetActive(false);
        GetComponent<PoolItem>().ActiveObject = false;
    }
}
