/*
 * Started by name as HorizontalShakeRoutine, it steps through the shared X delta list and sets the
 * horizontal offset that the base class applies each LateUpdate. At the end it zeroes the offset
 * and clears isShake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HorizontalShake : ObjectShakeBase
{
    IEnumerator HorizontalShakeRoutine()
    {
        int i = 0;
        int count = GETShakeDeltasX.Count;

        while (i < count)
        {
            GETDeltaX = GETShakeDeltasX[i] * GETShakeMuliply;
            yield return new WaitForSeconds(GETShakeDelay);

            if (isLoopShake == true)
            {
                i = ResetShake(count, i);
            }

            ++i;
        }

        GETDeltaX = 0f;
        isShake = false;
    }
}
