/*
 * Moves a thrown energy ball left through two speed zones once SetThrowEnergyBall has set its
 * speeds and started it. Right of the change-line x it uses the first speed, and at or left of
 * that x it uses the last speed. Movement halts while the boss is dead, and disabling the object
 * stops it until SetThrowEnergyBall is called again.
 */
using UnityEngine;

public class YupoThrowEnergyBallBehavior : MonoBehaviour
{
    //************************************************************************************************************************
    // 던지기 관련 변수
    //************************************************************************************************************************
    public float throwEnergyBallFirstMoveSpeed;                         // 첫번째 라인에서 이동 속도
    public float throwEnergyBallLastMoveSpeed;                          // 두번째 라인에서 이동 속도
    public float throwEnergyBallChangeLinePosX;                         // 라인 체인지 X 포지션
    bool isMove;                                                        // 이동 체크
    //************************************************************************************************************************

    void OnDisable()
    {
        isMove = false;
    }

    public void SetThrowEnergyBall(float fMoveSpeed, float lMoveSpeed, float chageLineX)
    {
        throwEnergyBallFirstMoveSpeed = fMoveSpeed;
        throwEnergyBallLastMoveSpeed = lMoveSpeed;
        throwEnergyBallChangeLinePosX = chageLineX;

        isMove = true;       
    }

    void Update()
    {
        if (gameObject.activeSelf && isMove && InGamePlayManager.instance.GETBossBehavior.DieConfirm() == false)
        {
            // Example: with the change line at 2, a ball at x 5 moves at the first speed until x
            // drops to 2 or below, then switches to the last speed.
            if (transform.position.x > throwEnergyBallChangeLinePosX)
            {
                transform.position += Vector3.left * throwEnergyBallFirstMoveSpeed * Time.deltaTime;
            }
            else
            {
                transform.position += Vector3.left * throwEnergyBallLastMoveSpeed * Time.deltaTime;
            }
        }
    }
}
