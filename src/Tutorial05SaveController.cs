/*
 * Decides where act 5 of the tutorial resumes, based on three saved flags: weapon upgraded, lobby
 * done and game done. Each flag is read once into a local. The exact combination selects a lobby
 * or stage-select action with a saved text ID, or passes control to the act 6 controller when all
 * three are set.
 */
using UnityEngine;

public class Tutorial05SaveController : TutorialSaveControllerBase
{
	public override void TutorialCompleteConfirm ()
	{
		base.TutorialCompleteConfirm ();
		bool act05_LobbyComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialLobbyComplete))
		{
			act05_LobbyComplete = true;
		}
		
		bool act05_WeaponUpgradeComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete))
		{
			act05_WeaponUpgradeComplete = true;
		}
		
		bool act05_WeaponGameComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialGameComplete))
		{
			act05_WeaponGameComplete = true;
		}	
			

		// The flags are expected in the order upgrade, lobby, game. Any other mix, such as lobby
		// done without the upgrade, falls through every branch and the method does nothing.
		if(!act05_WeaponUpgradeComplete && !act05_LobbyComplete && !act05_WeaponGameComplete)//다음 튜토
		{
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 64);
		}
		else if(act05_WeaponUpgradeComplete && !act05_LobbyComplete && !act05_WeaponGameComplete)
		{
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 73);
		}
		else if(act05_WeaponUpgradeComplete && act05_LobbyComplete && !act05_WeaponGameComplete)
		{
			//Act05 진행(로비진행 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTIOM_NEXT_STAGE_SELECT);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 76);
		}
		else if(act05_WeaponUpgradeComplete && act05_LobbyComplete && act05_WeaponGameComplete)
		{
			//Act06 진행
			UnitySingleton<TutorialSavePointController>.instance.TutorialCompleteConfirm(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete);
		}
	}
}
