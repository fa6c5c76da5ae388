/*
 * Skill_Base subclass whose overrides only forward to the base. Its own addition is a scale-in
 * that widens the object from zero width, then calls ScaleShowComplete for subclasses.
 */
using System.Collections;
using LANVAREX;
using UnityEngine ;

public class Skill_SpecialMonsterBase : Skill_Base 
{
	protected override void Init ()
	{
        base.Init();		
		
    }
	
	public override void ShowEffect ()
	{
		base.ShowEffect () ;
		
	}
	
	public override void HideEffect ()
	{
		base.HideEffect () ;
	}
	
	protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3 )
	{
        base.EffectTriggered( arg1, arg2, arg3  ) ; 
	}
	
	protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
	{
        base.endAnimation( arg1, arg2 ) ;		
	}

    protected override void OnTriggerEnter2D(Collider2D other)
	{
        base.OnTriggerEnter2D( other ) ;
	}
	
	public void ShowSpriteScaleEvent()
	{
		// Started by name, so it can also be stopped by that name.
		StartCoroutine("SpriteScaleShow") ;
	}
	
	IEnumerator SpriteScaleShow()
	{
		float rightScale = 0.0f ;
		
		// 좌우 가운데서 스프라이트 커지는 방식.
		while( transform.localScale.x < 1.0f )
		{			
			// x grows by 0.1 per frame while y stays 1 and z becomes 0, so about ten frames reach
			// full width before the scale snaps to one.
			rightScale += 0.1f ;
			transform.localScale = ( Vector3.right  * rightScale ) + ( Vector3.up * 1.0f ) ;
			
			yield return null ;
		}
		
		transform.localScale = Vector3.one ;
		
		ScaleShowComplete() ;
		
		yield break ;
	}

	protected virtual void ScaleShowComplete() 
	{

	}
	
	protected override void Update () 
	{
        base.Update() ;
	}
}
