/*
 * Death state for a boss that removes its Rigidbody2D, shakes the camera and plays the bomb
 * effect. Once the time from the "Die" clip has passed, it starts the base fade coroutine. The
 * AlphaEventStart override hides the main game UI and shows the ending panel for the current
 * chapter. That panel gets a callback that triggers the player's victory event. The repeating
 * Rigidbody2D removal starts in OnEnter and runs until DongTakMKDieEvent cancels it.
 */
using System;
using UnityEngine;

using LANVAREX;


//------------------------------------------------------
public class DongTakMKDieState : BossDieState {
	//------------------------------------------------------
	//------------------------------------------------------
	public override void OnEnter( Action callback ) {
		// This starts before base.OnEnter and repeats every 0.01 s until DongTakMKDieEvent cancels
		// it, so any Rigidbody2D present in that window gets destroyed.
		InvokeRepeating( "DongTakMKRigidbody2DDestroy" , 0.01f , 0.01f );

		base.OnEnter( callback );

		UnitySingleton<CameraController>.instance.CameraShakeStart( CameraShakeType.Roll , true );
		PlayBossBombEvent (transform.position, -1, 0.2f, 0.16f);

		// The delay is the time TK2DHelper derives from the "Die" clip, so the fade and the shake
		// stop wait for that span.
		Invoke( "DongTakMKDieEvent" , TK2DHelper.SecondFromAnimationFrame( gameObject , "Die" ) );
	}
	//------------------------------------------------------
	public override void OnLeave( Action callback )	{
		base.OnLeave( callback );
	}
	//------------------------------------------------------
	void DongTakMKRigidbody2DDestroy() {
		if( GetComponent<Rigidbody2D>() ) {
			Destroy( GetComponent<Rigidbody2D>() );
		}
	}
	//------------------------------------------------------
	void DongTakMKDieEvent() {
		// This stops the repeating Rigidbody2D removal. The second cancel drops any pending
		// duplicate of this event.
		CancelInvoke( "DongTakMKRigidbody2DDestroy" );
		CancelInvoke( "DongTakMKDieEvent" );

		StartCoroutine( "AlphaEventBegin" );

		UnitySingleton<CameraController>.instance.CameraShakeStop( 0.01f );
	}
	//------------------------------------------------------
	protected override void AlphaEventStart() {
		ShowEndingScene( () => {
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent (0,true);
		});
	}

	// 엔딩씬 가져옴
	void ShowEndingScene( Action callBack = null )
	{
		// MainScene UI 지움
		UnitySingleton<UIManager>.instance.HidePanel( UI_PANEL.MAINGAME_PANEL );
		UnitySingleton<InGamePlayManager>.instance.GETMainGamePanel.GETPausePanel.SetPauseButtonActivate( false );
		
		UIPanelBase prefab = null;
		// Only chapter MaxChapterHalf-1 and MaxChapter get an ending panel. For any other chapter
		// the main panel is still hidden, but nothing is shown and the victory callback is never
		// run.
		if(UnitySingleton<DataManager>.instance.Chapter == LANVAREX.Common.MaxChapterHalf-1) 
		{
			prefab = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.GAME_ENDING_0510_PANEL, false );
			
			if ( prefab ) 
			{
				UIGameEnding0510Panel endingPannel = prefab.GetComponent<UIGameEnding0510Panel>();
				if ( endingPannel ) 
				{
					endingPannel.StartEnding ( callBack != null ? callBack : null);
				}
			}
		}
		else if(UnitySingleton<DataManager>.instance.Chapter == LANVAREX.Common.MaxChapter) 
		{
			prefab = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.GAME_ENDING_1010_PANEL, false );
			if ( prefab ) 
			{
				UIGameEnding1010Panel endingPannel = prefab.GetComponent<UIGameEnding1010Panel>();
				if ( endingPannel ) 
				{
					endingPannel.StartEnding ( callBack != null ? callBack : null);
				}
			}
		}
	}
	
	/// <summary>
	/// This empty override means no next-stage move follows this boss's death.
	/// </summary>
	protected override void NextStageMove() {

	}
}
