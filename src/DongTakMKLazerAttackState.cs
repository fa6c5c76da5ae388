/*
 * A character state that, on entry, runs the base entry logic with the given callback and then
 * plays the "Laser" sprite animation; leaving only runs the base logic.
 */
using System;
using UnityEngine;

using LANVAREX;


//------------------------------------------------------
public class DongTakMKLazerAttackState : CharacterStateRoot {
	//------------------------------------------------------
	//------------------------------------------------------
	public override void OnEnter( Action callback ) {
		base.OnEnter( callback );
		
		TK2DHelper.PlayAnimation( gameObject , "Laser" );		
	}
	//------------------------------------------------------
	public override void OnLeave( Action callback )	{
		base.OnLeave( callback );
	}
}
