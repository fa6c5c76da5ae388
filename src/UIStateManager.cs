/*
 * Runs the game's screen flow as a finite state machine. Each screen is a state component added to
 * this object, and each transition maps a pair of current state and action to a next state. Init
 * sets the frame rate and screen sleep, then builds the machine: all states are registered before
 * any transition, and the machine is enabled at the title state last. Other code reads the current
 * screen through GETCurrentState and moves between screens through ActionEvent, so the same action
 * can lead to different screens depending on where the flow is.
 */
using UnityEngine;
using FSM;

public class UIStateManager : UnitySingleton<UIStateManager>
{    
    public FSM.FSM<UIStateManager.UI_ACTION, UIStateManager.UI_STATE, UIStateManager> FSM;        
    /// <summary>
    /// An action is not tied to one target: ACTION_NEXT goes from intro to title, lobby to stage
    /// select, map name to main game, main game to result and result back to stage select, among
    /// others.
    /// </summary>
    public enum UI_ACTION
    {
        ACTION_BACK,
        ACTION_NEXT,        
        ACTION_INFINITY,
        ACTION_GUERRILLA,
        ACTION_BOSS,
        ACTION_FIRSTEVENT,
        ACTION_NEXT_LOBBY,
        ACTIOM_NEXT_STAGE_SELECT,
        ACTION_NEXT_INFINITY,
	    ACTION_NEXT_GUERRILLA,
	    ACTION_NEXT_BOSS,
    	ACTION_NEXT_EXPERIENCE,
	    ACTION_NEXT_INTRO,
        ACTION_NEXT_TITLE,
        ACTION_NEXT_CARTOON,
    }
    /// <summary>
    /// Members take the values 0 to 12 in declaration order, with STATE_NONE fixed at -1, so
    /// reordering them changes their numbers.
    /// </summary>
    public enum UI_STATE
    {
        STATE_INTRO,
        STATE_TITLE,
        STATE_CARTOON,
        STATE_LOBBY,
        STATE_INFINITY,
        STATE_GUERRILLA,
        STATE_BOSS,
        STATE_EXPERIENCE,
        STATE_MAINGAME,
        STATE_RESULT,
        STATE_MAPNAME,
        STATE_LOADING,
        STATE_STAGESELECT,
        STATE_NONE = -1,
    }

    protected override void Init()
    {
        base.Init();

        isUseDontDestroyOption = false;
        // Caps rendering at 60 frames per second and keeps the device screen awake for as long as
        // the app runs.
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Runs last, after the frame and sleep settings are applied.
        Init_FSM();
    }

#region State Initialize. READ ME Please.
    private void Init_FSM()
    {
        // The machine is given this manager as its owner.
        FSM = new FSM.FSM<UI_ACTION, UI_STATE, UIStateManager>(this);

        #region AddState
        // Every state script lives as a component on this same object, so it shares the manager's
        // lifetime; all states are added before any transition below names them.
        FSM.AddState(UI_STATE.STATE_INTRO, this.gameObject.AddComponent<UIIntroState>());
        FSM.AddState(UI_STATE.STATE_TITLE, this.gameObject.AddComponent<UILoginState>());
        FSM.AddState(UI_STATE.STATE_CARTOON, this.gameObject.AddComponent<UICartoonState>());
        FSM.AddState(UI_STATE.STATE_LOBBY, this.gameObject.AddComponent<UILobbyState>());
        FSM.AddState(UI_STATE.STATE_INFINITY, this.gameObject.AddComponent<UIInfinityState>());
        FSM.AddState(UI_STATE.STATE_GUERRILLA, this.gameObject.AddComponent<UIGuerrillaState>());
        FSM.AddState(UI_STATE.STATE_BOSS, this.gameObject.AddComponent<UIBossState>());
        FSM.AddState(UI_STATE.STATE_EXPERIENCE, this.gameObject.AddComponent<UIExperienceState>());
        FSM.AddState(UI_STATE.STATE_MAINGAME, this.gameObject.AddComponent<UIMainGameState>());
        FSM.AddState(UI_STATE.STATE_RESULT, this.gameObject.AddComponent<UIResultState>());
        FSM.AddState(UI_STATE.STATE_MAPNAME, this.gameObject.AddComponent<UIMapNameState>());        
        FSM.AddState(UI_STATE.STATE_LOADING, this.gameObject.AddComponent<UILoadingState>());
        FSM.AddState(UI_STATE.STATE_STAGESELECT, this.gameObject.AddComponent<UIStageSelectState>());
        #endregion

        #region Back
        // Reset routes: NEXT_TITLE and NEXT_INTRO reach title and intro from the listed screens
        // only; cartoon and experience have neither, and the title screen has no route back to
        // intro.
        FSM.RegistEvent(UI_STATE.STATE_INTRO, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_INFINITY, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_GUERRILLA, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_BOSS, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT_TITLE, UI_STATE.STATE_TITLE);

        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_INFINITY, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_GUERRILLA, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_BOSS, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT_INTRO, UI_STATE.STATE_INTRO);

        // Main forward path: intro to title, then title to lobby, stage select or cartoon, with
        // cartoon continuing to lobby.
        FSM.RegistEvent(UI_STATE.STATE_INTRO, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_TITLE);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTION_NEXT_LOBBY, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTIOM_NEXT_STAGE_SELECT, UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_TITLE, UI_ACTION.ACTION_NEXT_CARTOON, UI_STATE.STATE_CARTOON);
        FSM.RegistEvent(UI_STATE.STATE_CARTOON, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_LOBBY);

        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_BACK, UI_STATE.STATE_INTRO);
        // Typical round: lobby NEXT to stage select, NEXT to map name, NEXT to main game, NEXT to
        // result, and NEXT again returns to stage select rather than the lobby.
        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_LOBBY, UI_ACTION.ACTION_NEXT_EXPERIENCE, UI_STATE.STATE_EXPERIENCE);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_BACK, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAPNAME);
        // Stage select uses the NEXT_ mode actions, while map name below uses ACTION_INFINITY,
        // ACTION_GUERRILLA and ACTION_BOSS for the same targets, so callers must send the action
        // that matches the current state.
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT_INFINITY, UI_STATE.STATE_INFINITY);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT_GUERRILLA, UI_STATE.STATE_GUERRILLA);
        FSM.RegistEvent(UI_STATE.STATE_STAGESELECT, UI_ACTION.ACTION_NEXT_BOSS, UI_STATE.STATE_BOSS);

        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_INFINITY, UI_STATE.STATE_INFINITY);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_GUERRILLA, UI_STATE.STATE_GUERRILLA);
        FSM.RegistEvent(UI_STATE.STATE_MAPNAME, UI_ACTION.ACTION_BOSS, UI_STATE.STATE_BOSS);

        // Every mode screen, and the experience screen, continues to main game with ACTION_NEXT.
        FSM.RegistEvent(UI_STATE.STATE_EXPERIENCE, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_INFINITY, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_GUERRILLA, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        FSM.RegistEvent(UI_STATE.STATE_BOSS, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_MAINGAME);
        // Both FIRSTEVENT and BACK leave main game for the lobby.
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_FIRSTEVENT, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_BACK, UI_STATE.STATE_LOBBY);
        FSM.RegistEvent(UI_STATE.STATE_MAINGAME, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_RESULT);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT, UI_STATE.STATE_STAGESELECT);
        FSM.RegistEvent(UI_STATE.STATE_RESULT, UI_ACTION.ACTION_NEXT_LOBBY, UI_STATE.STATE_LOBBY);
        #endregion        

        // The flow starts at the title screen, not intro; intro is reached only through NEXT_INTRO
        // or BACK from the lobby.
        FSM.Enable(UI_STATE.STATE_TITLE);
    }
#endregion

    public UI_STATE GETCurrentState()
    { // 현재 상태정보
        return FSM.Current_State;
    }

    public void ActionEvent(UI_ACTION NewAction)
    { // 상태변경을 시키는 기존 방식.
        // The target comes from the pair of current state and this action as registered in
        // Init_FSM; for example, ACTION_NEXT moves map name to main game but moves result to stage
        // select.
        FSM.ChangeState(NewAction);
    }
}
