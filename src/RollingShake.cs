/*
 * Steps both shared delta lists with one index every GETShakeDelay seconds, so the base class
 * moves the object on both axes. The Y list must hold at least as many entries as the X list.
 */
using UnityEngine;
using System.Collections;

public class RollingShake : ObjectShakeBase
{
    IEnumerator RollingShakeRoutine()
    {
        int i = 0;
        int count = GETShakeDeltasX.Count;

        while (i < count)
        {
            GETDeltaX = GETShakeDeltasX[i] * GETShakeMuliply;
            GETDeltaY = GETShakeDeltasY[i] * GETShakeMuliply;

            yield return new WaitForSeconds(GETShakeDelay);

            if (isLoopShake == true)
            {
                i = ResetShake(count, i);
            }

            ++i;
        }

        GETDeltaX = GETDeltaY = 0f;
        isShake = false;
    }
}
