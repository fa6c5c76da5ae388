/*
 * Routes the player after an act 1 tutorial step using two saved completion flags. With both set,
 * it hands control to the act 2 controller; otherwise it fires a UI action and saves the tutorial
 * text ID to resume from.
 */
using UnityEngine;

public class Tutorial01SaveController : TutorialSaveControllerBase
{
	public override void TutorialCompleteConfirm ()
	{
		base.TutorialCompleteConfirm ();
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act01_TutorialLobbyComplete))
		{
			if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act01_TutorialGameComplete))
			{
				UnitySingleton<TutorialSavePointController>.instance.TutorialCompleteConfirm(LANVAREX.TutorialKey.Act02_TutorialLobbyComplete);
			}
			else
			{
				// The lobby part is done but the game part is not, so the player goes to stage
				// select and resumes at text 6.
				UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTIOM_NEXT_STAGE_SELECT);
				UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 6);
			}
		}
		else
		{
			// The lobby part is unfinished, so the game flag is not consulted and the player
			// restarts in the lobby at text 0.
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 0);
		}
	}
}
