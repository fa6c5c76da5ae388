/*
 * Decides where act 4 of the tutorial resumes, based on four saved flags: armor created, armor
 * equipped, lobby done and game done. Each flag is read once into a local. The exact combination
 * then selects a UI action and the saved text ID, or hands control to the act 5 controller when
 * all four are set.
 */
using UnityEngine;

public class Tutorial04SaveController : TutorialSaveControllerBase
{
	public override void TutorialCompleteConfirm ()
	{
		base.TutorialCompleteConfirm ();
		
		// Each flag defaults to false and becomes true only if the save store reports it set, so a
		// missing key counts as not done.
		bool act04_LobbyComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyComplete))
		{
			act04_LobbyComplete = true;
		}
		
		bool act04_LobbyArmorCreateComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorCreateComplete))
		{
			act04_LobbyArmorCreateComplete = true;
		}
		
		bool act04_LobbyArmorEquipComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete))
		{
			act04_LobbyArmorEquipComplete = true;
		}
		
		bool act04_GameComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialGameComplete))
		{
			act04_GameComplete = true;
		}	
			

		// The branches expect the flags to be set in order: create, equip, lobby, game. A
		// combination outside that sequence, such as equip without create, matches no branch, and
		// the method returns without acting.
		if(!act04_LobbyArmorCreateComplete && !act04_LobbyArmorEquipComplete && !act04_LobbyComplete && !act04_GameComplete)//다음 튜토
		{
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 37);
		}
		else if(act04_LobbyArmorCreateComplete && !act04_LobbyArmorEquipComplete && !act04_LobbyComplete && !act04_GameComplete)
		{
			//Act04 진행(장비생산 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 48);
		}
		else if(act04_LobbyArmorCreateComplete && act04_LobbyArmorEquipComplete && !act04_LobbyComplete && !act04_GameComplete)
		{
			//Act04 진행(장비장착 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 55);
		}
		else if(act04_LobbyArmorCreateComplete && act04_LobbyArmorEquipComplete && act04_LobbyComplete && !act04_GameComplete)
		{
			//Act04 진행(로비진행 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTIOM_NEXT_STAGE_SELECT);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 57);
		}
		else if(act04_LobbyArmorCreateComplete && act04_LobbyArmorEquipComplete && act04_LobbyComplete && act04_GameComplete)
		{
			//Act05 진행
			UnitySingleton<TutorialSavePointController>.instance.TutorialCompleteConfirm(LANVAREX.TutorialKey.Act05_TutorialLobbyComplete);
		}
	}
}
