/*
 * Charge-up effect that runs several animations in parallel coroutines and hides once all have
 * finished. Each finished part adds to mSwitch, which ShowEffect sets to -2: the charge animation
 * adds 4, the blue circle 2 and each green circle 1. AllAnimationEndCheck waits for a total of 7.
 * Setting isBase to false skips the base class's tween and child-fade setup.
 */
using LANVAREX;
using System.Collections;
using UnityEngine;

public class Skill_ShowStopSceneReadyEvent : Skill_EffectBase 
{	
	public TweenScale mBlueCircle = null ;
	public TweenScale[] mGreenCircle ;
	
	public tk2dSpriteAnimator m2dSpriteAni = null ;
	
	private	int			mSwitch	= 0 ;	
	
	protected override void AwakeInit()
	{
		base.AwakeInit() ;
        isBase = false;
    }
	
	IEnumerator AllAnimationEndCheck()
	{
		// The sum reaches 7 once three green circles have finished: -2 + 4 + 2 + 3 = 7.
		int iAllAnimationEndValue = 7 ;
		
		while (mSwitch != iAllAnimationEndValue )
		{
			yield return null ;
		}
		
		HideEffect() ;
	}
	
	void SetDisable( TweenScale  ts )
	{
		ts.gameObject.SetActive( false ) ;
		NGUIHelper.ResetUITween( ts, true, false, 0.0f ) ;
	}

    IEnumerator ChargeAnimationEndCheck()
	{
		this.m2dSpriteAni.gameObject.SetActive( true ) ;
        m2dSpriteAni.Play();
		while ( m2dSpriteAni.Playing )
		{
			yield return null ; 
		}
		
		this.m2dSpriteAni.gameObject.SetActive( false ) ;
		
		mSwitch += 4 ;
	}
	
	IEnumerator BlueCircleEndCheck()
	{
		mBlueCircle.gameObject.SetActive( true ) ;
		
		while( mBlueCircle.enabled )
		{
			yield return null ;
		}
		
		SetDisable( mBlueCircle ) ;
		
		mSwitch += 2 ;
	}
	
	IEnumerator SubAlphaValue(tk2dSprite sprite)
	{
		Color subAlphaColor = sprite.color ;		
		
		// Alpha drops by ten times the frame time every 0.05 s, e.g. 0.16 per step at 0.016 s,
		// until it is at or below 0.4.
		while(sprite.color.a > 0.4f)
		{
			subAlphaColor.a -= Time.deltaTime * 10.0f ;
			sprite.color = subAlphaColor ;
			
            yield return new WaitForSeconds( 0.05f ) ;	
		}
		
        yield break ;
	}
	
	IEnumerator GreenCircleEndCheck( TweenScale ts )
	{
		ts.gameObject.SetActive( true ) ;
		
		bool	isOnlyOnceSub	= false ;
        tk2dSprite        sprite          = ts.GetComponent<tk2dSprite>() ;
		while( ts.enabled )
		{
			yield return null ;
			
			if ( isOnlyOnceSub == false )
			{
				// The partial fade starts once, when the circle's scale tween reaches 0.6 on x;
				// the colour is reset to white after the tween ends.
				if ( ts.value.x <= 0.6f )
				{
					isOnlyOnceSub = true ;
					if( sprite != null )
					{
					    StartCoroutine( SubAlphaValue( sprite ) );
					}
				} 
			}
        }			
		
		SetDisable( ts ) ;
		if( sprite != null )
		{
			sprite.color = Color.white ;
		}
		
		++mSwitch ;
	} 
	
	public override void ShowEffect ()
	{
		base.ShowEffect() ;
		
		mSwitch = -2 ;
		
		int	iLength = mGreenCircle.Length ;

		for( int i = 0 ; i < iLength; ++i )
		{
			StartCoroutine( GreenCircleEndCheck( mGreenCircle[i] ) ) ;			
		}

        StartCoroutine( ChargeAnimationEndCheck() ) ;
		StartCoroutine( BlueCircleEndCheck() ) ;
		StartCoroutine( AllAnimationEndCheck() ) ;		
	}
}
