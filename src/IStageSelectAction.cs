/*
 * Stage-select contract: show or hide a panel, and start a game given a GameObject.
 */
using UnityEngine;


public interface IStageSelectAction {	
	void ShowPanel();
	void HidePanel();
	void GameStart(GameObject go);
}
