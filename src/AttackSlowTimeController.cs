/*
 * Applies a game-speed change through the shared CustomTimeManager no more than once per hold
 * period. A flag blocks further requests until an Invoke clears it after the speed's holding time.
 */
using UnityEngine;
using LANVAREX;

public class AttackSlowTimeController : MonoBehaviour 
{
    bool isSlowSwitch;

    void Start()
    {
        isSlowSwitch = false;
    }
	
    public void TimeEvent(EnemyBehavior enemy,TransformationGameSpeed holdGameSpeed)
    {
        // The enemy overload also does nothing once enemy.DieConfirm() reports true.
        if (!isSlowSwitch && !enemy.DieConfirm())
        {
            TimeControl(holdGameSpeed);                      
        }
    }

    public void TimeEvent(TransformationGameSpeed holdGameSpeed)
    {
        if (!isSlowSwitch)
        {
            TimeControl(holdGameSpeed);
        }
    }

    void TimeControl(TransformationGameSpeed speed)
    {
        isSlowSwitch = true;
        UnitySingleton<CustomTimeManager>.instance.ControlGameSpeed(speed);
        // Invoke counts scaled time and Time.timeScale is read after ControlGameSpeed, so with
        // timeScale 0.5 and holdingTime 1 the delay is 0.5 scaled seconds, about one real second
        // while that scale holds.
        Invoke("ResetSwitch", speed.holdingTime * Time.timeScale);
    }

    void ResetSwitch()
    {
        isSlowSwitch = false;
    }
}
