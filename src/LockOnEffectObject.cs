/*
 * Kept on a lock-on target by LockOnEffectInfo. Each frame it moves the LockOut and LockIn objects
 * it was given to this object's position, so the markers track the target. A destroyed or missing
 * marker is skipped.
 */
using UnityEngine;

public class LockOnEffectObject : MonoBehaviour
{
    GameObject lockOut;
    GameObject lockIn;

    /// <summary>
    /// The parameters come in the order lockIn, then lockOut, which is the order LockOnEffectInfo
    /// passes them.
    /// </summary>
    public void ReceiveLockOnOutIn(GameObject lockIn, GameObject lockOut)
    {
        this.lockIn = lockIn;
        this.lockOut = lockOut;
    }

    void LockOnShowPosSettting(Vector3 showPos)
    {
        if(lockOut)
        {
            lockOut.transform.position = showPos;
        }

        if(lockIn)
        {
            lockIn.transform.position = showPos;
        }
    }

    void Update()
    {
        LockOnShowPosSettting(transform.position);
    }
}
