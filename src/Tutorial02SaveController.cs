/*
 * Routes the player after an act 2 tutorial step using two saved completion flags. With both set,
 * it hands control to the act 3 controller; otherwise it fires a UI action and saves the tutorial
 * text ID to resume from.
 */
using UnityEngine;

public class Tutorial02SaveController : TutorialSaveControllerBase
{
	public override void TutorialCompleteConfirm ()
	{
		base.TutorialCompleteConfirm ();
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act02_TutorialLobbyComplete))
		{
			if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act02_TutorialGameComplete))
			{
				UnitySingleton<TutorialSavePointController>.instance.TutorialCompleteConfirm(LANVAREX.TutorialKey.Act03_TutorialLobbyComplete);
			}
			else
			{
				// The lobby part is done but the game part is not, so the player goes to stage
				// select and resumes at text 16.
				UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTIOM_NEXT_STAGE_SELECT);
				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 16);
			}
		}
		else
		{
			// The lobby part is unfinished, so the game flag is not consulted and the player
			// returns to the lobby at text 14.
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 14);
		}
	}
}
