/*
 * Owns tutorial progress: typed get and set wrappers over CustomPlayerPrefs, plus a table that
 * maps each act's lobby-complete key to that act's router component. A caller starts routing
 * through one of the confirm methods. Each router reads the saved flags and either sets UI state
 * or calls TutorialCompleteConfirm with the next act's key, which chains from act to act until one
 * act is unfinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialSavePointController : UnitySingleton<TutorialSavePointController>
{
	private GameObject tutorialSavePointRoot;
	
	private Dictionary<string, TutorialSaveControllerBase> tutorialSplitTable = null;
	
	protected override void AwakeInit ()
	{
		base.AwakeInit ();
		
		// All routers live as components on one shared GameObject, so destroying it removes them
		// all together.
		tutorialSavePointRoot = new GameObject("tutorialSavePointRoot");
		tutorialSavePointRoot.AddComponent<TutorialSaveControllerBase>();

		tutorialSplitTable = new Dictionary<string, TutorialSaveControllerBase>();
		tutorialSplitTable.Clear();
		
		// Keys here must match the keys the routers pass forward. Adding a duplicate key would
		// throw from Dictionary.Add.
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act01_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial01SaveController>());
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act02_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial02SaveController>());
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act03_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial03SaveController>());
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act04_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial04SaveController>());
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act05_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial05SaveController>());
		tutorialSplitTable.Add(LANVAREX.TutorialKey.Act06_TutorialLobbyComplete, tutorialSavePointRoot.AddComponent<Tutorial06SaveController>());
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		if(tutorialSplitTable != null)
		{
			tutorialSplitTable.Clear();
			tutorialSplitTable = null;
		}
		
		if(tutorialSavePointRoot != null)
		{
			// Any of the components would destroy the same root GameObject. The call fetches the
			// first TutorialSaveControllerBase found on the root.
			tutorialSavePointRoot.GetComponent<TutorialSaveControllerBase>().DestroyGameObject();
		}
	}
	
	#region - GET SAVE POINT -
	public string GetSavePointString(string key)
	{
		return CustomPlayerPrefs.GetStringData(key);
	}
	
	public void SetSavePoint(string key, bool value)
	{
		CustomPlayerPrefs.SetBool(key, value);
	}
	
	public void SetSavePoint(string key, int value)
	{
		CustomPlayerPrefs.SetIntData(key, value);
	}
	
	public void SetSavePoint(string key, string value)
	{
		CustomPlayerPrefs.SetStringData(key, value);
	}
	
	public bool GetSavePointBool(string key)
	{
		return CustomPlayerPrefs.GetBoolData(key);
	}
	
	public int GetSavePointInt(string key)
	{
		return CustomPlayerPrefs.GetIntData(key);
	}
	#endregion
	
	#region - FUNCTION -
	
	/// <summary>
	/// An empty key, or one missing from the table, is ignored silently, so routing simply stops
	/// there.
	/// </summary>
	public void TutorialCompleteConfirm(string nextKey)
	{
		if(nextKey != string.Empty && tutorialSplitTable.ContainsKey(nextKey))
		{
			tutorialSplitTable[nextKey].TutorialCompleteConfirm();
		}
	}
	
	/// <summary>
	/// Picks a starting router from the first unset lobby-complete flag. The last act whose flag is
	/// set is chosen, because its router checks its own game flag. Example: acts 1 and 2 set and
	/// act 3 unset gives the act 2 router. When neither act 1 nor act 2 is set, both cases use the
	/// act 1 router, which works out the difference from its own flags. The act 6 router is never
	/// chosen directly; it is only reached through act 5.
	/// </summary>
	public void TutorialCompleteComnfirm()
	{
		string key = string.Empty;
		if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act01_TutorialLobbyComplete))
		{
			if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act02_TutorialLobbyComplete))
			{
				if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act03_TutorialLobbyComplete))
				{
					if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyComplete))
					{
						if(UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialLobbyComplete))
						{
							key = LANVAREX.TutorialKey.Act05_TutorialLobbyComplete;
						}
						else
						{
							key = LANVAREX.TutorialKey.Act04_TutorialLobbyComplete;
						}
					}
					else //Act 04
					{
						key = LANVAREX.TutorialKey.Act03_TutorialLobbyComplete;
					}
				}
				else //Act 03
				{
					key = LANVAREX.TutorialKey.Act02_TutorialLobbyComplete;
				}
			}
			else //Act 02
			{
				key = LANVAREX.TutorialKey.Act01_TutorialLobbyComplete;
			}
		}
		else //Act 01
		{
			key = LANVAREX.TutorialKey.Act01_TutorialLobbyComplete;
		}
		
		if(key != string.Empty)
		{
			if(tutorialSplitTable.ContainsKey(key))
			{
				tutorialSplitTable[key].TutorialCompleteConfirm();
			}
		}
		else
		{
			UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.TutorialLatestPlayTextID, 0);
			UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_LOBBY);
		}
	}
	#endregion
}
