/*
 * The vertical counterpart of the X-axis routine: every GETShakeDelay seconds it sets the Y offset
 * from the shared Y list, scaled by GETShakeMuliply, and at the end it zeroes the offset and
 * clears isShake.
 */
using UnityEngine;
using System.Collections;

public class VerticalShake : ObjectShakeBase
{
    IEnumerator VerticalShakeRoutine()
    {
        int i = 0;
        int count = GETShakeDeltasY.Count;

        while (i < count)
        {
            GETDeltaY = GETShakeDeltasY[i] * GETShakeMuliply;
            yield return new WaitForSeconds(GETShakeDelay);

            if (isLoopShake == true)
            {
                i = ResetShake(count, i);
            }

            ++i;
        }

        GETDeltaY = 0f;
        isShake = false;
    }
}
