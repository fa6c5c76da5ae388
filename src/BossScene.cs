/*
 * Runs the boss entrance through Unity messages. BossAppearanceEvent stores the boss and sets
 * InGamePlayManager flags. It also prepares the aim event, stops the BGM in some cases, creates
 * boss effects and sends the boss its own "BossAppearanceEvent". Update waits until the global
 * flow speed multiplier falls to 0.01 or less during the boss scene event. Then
 * BossAppearedInEvent clears the damage flag, notifies the boss, sets the player idle and destroys
 * this object. If the player is dead at either step, an InvokeRepeating poll every 0.01 s waits
 * until the player is alive. The two NotInAction flags keep each step from running twice.
 */
using UnityEngine;

public sealed class BossScene : MonoBehaviour
{
    GameObject bossGo = null;
    bool isBossAppearanceEventNotInAction = false;
    bool isBossAppearedInEventNotInAction = false;
    bool isFlowStop = false;

    void Start()
    {

    }

    void BossAppearanceEvent(GameObject boss)
    {
        bossGo = boss;

        // Runs the entrance only once, and only while the player is alive.
        if ( isBossAppearanceEventNotInAction == false && UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
        {
            isBossAppearanceEventNotInAction = true;

            // The boss damage flag stays true during the entrance and is cleared in
            // BossAppearedInEvent.
            UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm = true;

            // InitEvent loads the aiming prefab now, so its sprites exist when the aim event's
            // EventStart runs later.
            UnitySingleton<InGamePlayManager>.instance.GETAimEvent.InitEvent();

            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");

            if (bossGo)
            {
                Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
                // BGM stops in any chapter other than 0; in chapter 0 it stops only for a boss
                // named "DTank".
                if (UnitySingleton<DataManager>.instance.Chapter != 0)
                {
                    UnitySingleton<AudioManager>.instance.StopBGM();
                }
                else if(boss.name == "DTank")
                {
                    UnitySingleton<AudioManager>.instance.StopBGM();
                }
                
                UnitySingleton<EffectManager>.instance.BossEffectCreate(UnitySingleton<DataManager>.instance.GETGameMode);

                UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;

                UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = false;

                UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent = true;

                UnitySingleton<InGamePlayManager>.instance.GETActionPossible = true;

                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearanceEvent");
                UnitySingleton<MonsterMananger>.instance.SummonMonster(null, false);
                
            }
        }
        else if(UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == true)
        {
            // A dead player postpones the whole entrance; WaitPlayerAppearanceEvent repeats it
            // once the player is alive.
            InvokeRepeating("WaitPlayerAppearanceEvent", 0.01f, 0.01f);
        }
    }

    void BossAppearedInEvent()
    {
        if(isBossAppearedInEventNotInAction == false)
        {
            // Set before any other work, so a second call in the same frame returns at once;
            // destroying the object below ends the component for good.
            isBossAppearedInEventNotInAction = true;

            UnitySingleton<InGamePlayManager>.instance.GETIsBossDamagedConfirm = false;

            if(bossGo)
            {
                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearedInEvent");
            }
            
            UnitySingleton<InGamePlayManager>.instance.GetPlayer.Action(LANVAREX.CharacterAction.ACTION_IDLE);

            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Flow speed at or below 0.01 counts as stopped. Requiring bossGo keeps Update idle until
        // BossAppearanceEvent has run.
        if (isFlowStop == false && LANVAREX.FlowSpeed.flowSpeedMultiple <= 0.01f &&
             UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent == true && bossGo)
        {
            // isFlowStop makes this branch fire once. WaitPlayerAppearedInEvent clears it, so the
            // check runs again on a later frame once the player is alive.
            isFlowStop = true;

            if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
            {
                BossAppearedInEvent();
            }
            else
            {
                InvokeRepeating("WaitPlayerAppearedInEvent", 0.01f, 0.01f);
            }
        }
    }

    /// <summary>
    /// Repeats the entrance steps of BossAppearanceEvent once the player is alive. It does not set
    /// GETIsBossDamagedConfirm or GETActionPossible.
    /// </summary>
    void WaitPlayerAppearanceEvent()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
        {
            CancelInvoke("WaitPlayerAppearanceEvent");

            // Marks the entrance as done, so later BossAppearanceEvent messages skip it.
            isBossAppearanceEventNotInAction = true;

            UnitySingleton<InGamePlayManager>.instance.GETAimEvent.InitEvent();

            UtilManager.CallFunctionFromTarget(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, "ResetAttack");

            if (bossGo)
            {
                Singleton<CommandManager>.instance.Excute(UIGamePanel.GamePanelResetRushCommand);
                if (UnitySingleton<DataManager>.instance.Chapter != 0)
                {
                    UnitySingleton<AudioManager>.instance.StopBGM();
                }
                else if (bossGo.name == "DTank")
                {
                    UnitySingleton<AudioManager>.instance.StopBGM();
                }

                UnitySingleton<EffectManager>.instance.BossEffectCreate(UnitySingleton<DataManager>.instance.GETGameMode);

                UnitySingleton<InGamePlayManager>.instance.GETAllGameStateRun = false;

                UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = false;

                UnitySingleton<InGamePlayManager>.instance.GETIsBossSceneEvent = true;

                UtilManager.CallFunctionFromTarget(bossGo, "BossAppearanceEvent");
                UnitySingleton<MonsterMananger>.instance.SummonMonster(null, false);
            }
        }
    }

    void WaitPlayerAppearedInEvent()
    {
        if(UnitySingleton<InGamePlayManager>.instance.GetPlayer.DieConfirm() == false)
        {
            CancelInvoke("WaitPlayerAppearedInEvent");
            isFlowStop = false;
        }
    }
}
