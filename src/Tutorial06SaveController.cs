/*
 * Decides where act 6 of the tutorial resumes, based on four saved flags: card draw, card equip,
 * lobby and notice. Each flag is read once into a local, and the exact combination chooses the
 * text ID to resume at. Act 6 is the last act handled here. Every branch that matches returns to
 * the lobby; none opens stage select.
 */
using UnityEngine;

public class Tutorial06SaveController : TutorialSaveControllerBase
{
	public override void TutorialCompleteConfirm ()
	{
		base.TutorialCompleteConfirm ();
		
		bool act06_CardGachaComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete))
		{
			act06_CardGachaComplete = true;
		}
		
		bool act06_CardEquipComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialCardEquipComplete))
		{
			act06_CardEquipComplete = true;
		}
		
		bool act06_LobbyComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete))
		{
			act06_LobbyComplete = true;
		}	
		
		bool act06_NoticeComplete = false;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_NoticeComplete))
		{
			act06_NoticeComplete = true;
		}	
			

		// The flags are expected in the order draw, equip, lobby, notice. Example: draw and equip
		// done gives text 105. Combinations outside that order match no branch and nothing
		// happens.
		if(!act06_CardGachaComplete && !act06_CardEquipComplete && !act06_LobbyComplete && !act06_NoticeComplete)//다음 튜토
		{
			//Act06 진행
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 88);
		}
		else if(act06_CardGachaComplete && !act06_CardEquipComplete && !act06_LobbyComplete && !act06_NoticeComplete)
		{
			//Act06 진행(카드뽑기 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 99);
		}
		else if(act06_CardGachaComplete && act06_CardEquipComplete && !act06_LobbyComplete && !act06_NoticeComplete)
		{
			//Act06 진행(카드장착 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 105);
		}
		else if(act06_CardGachaComplete && act06_CardEquipComplete && act06_LobbyComplete && !act06_NoticeComplete)
		{
			//Act06 진행(로비 끝난)
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 108);
		}
		else if(act06_CardGachaComplete && act06_CardEquipComplete && act06_LobbyComplete && act06_NoticeComplete)
		{
			CustomPlayerPrefs.SetIntData(LANVAREX.TutorialKey.TutorialAllClear, 1);
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
		}
	}
}
