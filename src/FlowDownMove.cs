/*
 * Drops an object after the player touches it. A collision from the player's body layer while the
 * object is armed disarms it and waits delay seconds. It then shakes the object up and down, moves
 * it down each frame until its y reaches -20, and deactivates it. Re-enabling the object rearms it
 * and restores its starting height.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Flow down move.
/// </summary>
public class FlowDownMove : MonoBehaviour
{
    public bool isDownMoveSwith;

    public float moveSpeed;
    public float delay = 3f;
    public int maxShakeCount = 8;

    public float shakeValue = 0.1f;
    public float shakeTime = 0.02f;

    Vector3 baseLocalPosition = Vector3.zero;
    bool hasBaseLocalPosition = false;

    int count = 0;

    const float LOW_HEIGHT = -20f;

    void OnEnable()
    {
        isDownMoveSwith = true;

        // The base position is recorded once, on the first enable.
        if (!hasBaseLocalPosition)
        {
            baseLocalPosition = transform.localPosition;
            hasBaseLocalPosition = true;
        }
        else
        {
            // Every enable after the first puts the object back at the recorded local height,
            // keeps its current local x, and sets local z to 0.
            transform.localPosition = (Vector3.right * transform.localPosition.x) + (Vector3.up * baseLocalPosition.y);
        }

        count = 0;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator flowDownEventEnd()
    {
        yield return null;

        Vector3 Start = this.gameObject.transform.position;
        // Each run of this coroutine waits one frame and moves at most moveSpeed * deltaTime *
        // flowSpeedMultiple toward y = -20 at the same x. It then starts a fresh run until that
        // height is reached.
        Vector3 End = Vector3.MoveTowards(Start, (Vector3.right * this.gameObject.transform.position.x) + (Vector3.up * LOW_HEIGHT), moveSpeed * Time.deltaTime * LANVAREX.FlowSpeed.flowSpeedMultiple);
        this.gameObject.transform.position = End;

        if (this.gameObject.transform.position.y > LOW_HEIGHT)
        {
            StartCoroutine("flowDownEventEnd");
            yield break;
        }
        else
        {
            this.gameObject.SetActive(false);
            isDownMoveSwith = false;
            StopCoroutine("flowDownEventEnd");
            yield break;
        }
    }

    IEnumerator flowDownShake()
    {
        // count runs from 0 to maxShakeCount inclusive, so the default of 8 gives 9 steps: five
        // down and four up, ending shakeValue below the start. Ticks while the game state is not
        // running still wait but are not counted.
        while (count <= maxShakeCount)
        {
            yield return new WaitForSeconds(shakeTime);

            if (!UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun)
            {
                continue;
            }

            if (count % 2 == 0)
                transform.position = (Vector3.right * transform.position.x) + (Vector3.up * (transform.position.y - shakeValue));
            else
                transform.position = (Vector3.right * transform.position.x) + (Vector3.up * (transform.position.y + shakeValue));

            count++;
        }

        StartCoroutine("flowDownEventEnd");

        yield break;
    }

    IEnumerator flowDownDelay()
    {
        yield return new WaitForSeconds(delay);

        StartCoroutine("flowDownShake");

        StopCoroutine("flowDownDelay");

        yield break;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // isDownMoveSwith blocks repeat triggers until the next enable. The horse event check
        // returns before disarming, so the object stays armed.
        if (other.gameObject.layer == LANVAREX.LayerNumber.PCBodyLayer && isDownMoveSwith)
        {
            if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETIsHorseEvent)
            {
                return;
            }

            isDownMoveSwith = false;

            StartCoroutine("flowDownDelay");
        }
    }
}
