/*
 * Runs a boss's death. On entry it attaches a BossCoinDestroy object to the player, marks the game
 * as cleared, knocks the boss back, and starts slow motion and the Die animation. Animation events
 * start ThrowCoins once; it alternates coin and gold drops spread over coinTime, then triggers the
 * victory event. When slow motion ends, BossDieEventStart fades the white texture, clears lock-on
 * effects and sets the score. Subclasses chain explosions over the children of a loaded bombRoot
 * through PlayBossBombEvent; BossBombSortSelect sets their sorting rules and should be called
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossDieState : CharacterStateRoot {
	private const string gCoinItem = "Item_GCoin";
	private const string goldItem = "Item_Gold";

	/// <summary>
	/// Loaded prefab whose children, in index order, give each explosion's position, scale and
	/// rotation.
	/// </summary>
	protected Transform bombRoot;
    public float alphaMinus = 0.005f;
	
	private bool isAutoPosition = true;
	
	/// <summary>
	/// Index of the next child to explode; it is reset only when OnEnter loads bombRoot.
	/// </summary>
	protected int bombCount = 0;
	private System.Action bombEventSecondChainAction = null;
	private System.Action bombEventCompleteAction = null;

	private int sortingOrder = 0;
	private int sortingOrderChainIndex = 0;
	/// <summary>
	/// When non-zero, explosions at index sortingOrderSecondChangeIndex or later use this sorting
	/// order instead of sortingOrder.
	/// </summary>
	private int srotingOrderSecond = 0;
	private int sortingOrderSecondChangeIndex = 0;

	private float slowSpeed = 0f;
	private float fastSpeed = 0f;
	
	private bool isBossCoinEvent = false;
	private bool isFinalUINextAction = false;
	
	public BossDieState(){}
	/// <summary>
	/// Needs bombRoot loaded. Stores the settings and fires the first explosion immediately; each
	/// explosion then schedules the next one itself.
	/// </summary>
	protected void PlayBossBombEvent(Vector3 position, int bombSortingOrder, float bombSlowSpeed, float bombFastSpeed, bool isBombAutoPosition = true, System.Action bombEventComplete = null) {
		sortingOrder = bombSortingOrder;
		slowSpeed = bombSlowSpeed;
		fastSpeed = bombFastSpeed;
		
		isAutoPosition = isBombAutoPosition;
		
		bombEventCompleteAction = bombEventComplete;
		
		bombRoot.transform.position = Vector3.zero;
		bombRoot.transform.position = position;
		BossBombEvent();
	}
	
	protected void BossBombSortSelect(int secondSortingOrder = 0, int changeIndexSortingOrder = 0, int chainIndexSortingOrder = 0, System.Action bombEventSecondChain = null) {
		srotingOrderSecond = secondSortingOrder;
		sortingOrderSecondChangeIndex = changeIndexSortingOrder;
		sortingOrderChainIndex = chainIndexSortingOrder;
		bombEventSecondChainAction = bombEventSecondChain;
	}
	
	/// <summary>
	/// Each call spawns one explosion and re-invokes itself. Once bombCount reaches childCount, it
	/// runs the completion action and stops.
	/// </summary>
	private void BossBombEvent() {
		if(bombRoot != null) {
			if(bombCount >= bombRoot.childCount) {
				if(bombEventCompleteAction != null)	bombEventCompleteAction();
				CancelInvoke("BossBombEvent");
				return;
			}

			// With auto position on, the root moves to the boss before each explosion, so the
			// chain follows a moving boss.
			if(isAutoPosition) bombRoot.transform.position = gameObject.transform.position;

			Transform childVal = bombRoot.GetChild(bombCount);
			GameObject tempExplosionEffect = UnitySingleton<EffectManager>.instance.ShowEffect("Public_NewExplosion", childVal.position, 1f, false, null, null);
			// Removes the collider and makes the body kinematic so the explosion neither hits nor
			// gets pushed.
			if(tempExplosionEffect.GetComponent<BoxCollider2D>()) Destroy(tempExplosionEffect.GetComponent<BoxCollider2D>());
			if(tempExplosionEffect.rigidbody2D) tempExplosionEffect.rigidbody2D.isKinematic = true;
			
			if(srotingOrderSecond != 0) {
				if(bombCount >= sortingOrderSecondChangeIndex) {
					// The chain action fires once, at index sortingOrderChainIndex, and only if
					// that index is not below the change index.
					if(sortingOrderChainIndex == bombCount && bombEventSecondChainAction != null) bombEventSecondChainAction();
					tempExplosionEffect.GetComponent<tk2dSprite>().SortingOrder = srotingOrderSecond;
				} else {
					tempExplosionEffect.GetComponent<tk2dSprite>().SortingOrder = sortingOrder;
				}	
			} else {
				tempExplosionEffect.GetComponent<tk2dSprite>().SortingOrder = sortingOrder;
			}

			tempExplosionEffect.SetActive(true);
			
			tempExplosionEffect.transform.localScale = childVal.localScale;
			tempExplosionEffect.transform.localRotation = childVal.localRotation;

			//몸체부분의 폭팔은 가속
			float slowVal = 0f;
			// The first six explosions are spaced by slowSpeed and the rest by fastSpeed: with 10
			// children, 0.3 and 0.1, that is six gaps of 0.3 s, then 0.1 s gaps.
			if(bombCount < 6) slowVal = slowSpeed;
			else slowVal = fastSpeed;
			Invoke("BossBombEvent", slowVal);

			bombCount++;
		}
	}
	
	public override void OnEnter(System.Action callback) {
		base.OnEnter(callback);

		GameObject bossCoinDestroy = new GameObject("BossCoinDestroy");
		// The object is brand new, so the check always finds no component and adds one.
		if(bossCoinDestroy.GetComponent<BossCoinDestroy>() == null) {
			bossCoinDestroy.AddComponent<BossCoinDestroy>();	
		}
		NGUITools.NotInstantiateAddChild(UnitySingleton<InGamePlayManager>.instance.GetPlayer.gameObject, bossCoinDestroy, Vector3.zero);
		// Placed 2 units left of the player.
		bossCoinDestroy.transform.localPosition = (Vector3.right * -2f) + (Vector3.up * 0f);
		UnitySingleton<InGamePlayManager>.instance.GETGameClearEvent = true;
		UnitySingleton<InGamePlayManager>.instance.GETIsBossGameStart = false;
		
		if(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.isUseBombEvent) {
			// The prefab path is BossEventPath followed by "DieEvent_" and this GameObject's name.
			bombRoot = UnitySingleton<ResourceManager>.instance.LoadPrefap(string.Format("{0}DieEvent_{1}", LANVAREX.TK2DResourcesPath.BossEventPath, gameObject.name)).transform;
			
			if(bombRoot) {
				bombCount = 0;
				bombRoot.transform.position = gameObject.transform.position;
			}
		}
		
		// Unless the boss was beheaded, this hooks the animator events, knocks the boss right, and
		// MaxPositionLine then clamps how far it slides.
		if(!UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETIsBeHead) {
			if(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior && UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETAnimator) {
				UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationEventTriggered = BossCoinTrigger;
                UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETAnimator.AnimationCompleted = BossDieComplete;
			}

			//폭팔력에 의한 깊어짐을 보일지 유무 결정
			UtilManager.TakeKnockBack(gameObject, 
				LANVAREX.KnockBackDir.KnockBack_Right, 
				UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertVelocityX);
			
			StartCoroutine("MaxPositionLine");
		}
		
		
		//슬로우 모션
		UnitySingleton<CustomTimeManager>.instance.PlaySlowMotion(
			0.1f, 
			UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterSlowMotionPlayTime, 
			UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterSlowMotionPlaySpeed,
				delegate() {
					BossDieEventStart();
				});
		
		//보스 다운 애니메이션.
		TK2DHelper.PlayAnimation(gameObject, "Die");
	}
	
	protected virtual void BossDieEventStart() {
		// Fades the white texture over 0.4 s; BossWhTextureAlphaEnd is named to run when the fade
		// ends, and it hides the texture.
		TK2DHelper.SpriteSubAlpha(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.whTex, 0.4f, "BossWhTextureAlphaEnd");
		
		UnitySingleton<LockOnEffectInfo>.instance.LockOnEffectsAllDeActive();
		
		UnitySingleton<InGamePlayManager>.instance.Score = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.score;
		Invoke("BossDieEventStop", 2f);
	}
	
	private void BossWhTextureAlphaEnd() {
		UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.whTex.gameObject.SetActive(false);
	}
	
	protected virtual void BossCoinTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
		// Every animation event reaches here, but the flag starts the coin drop only once.
		if(!isBossCoinEvent) {
			isBossCoinEvent = true;
			StartCoroutine("ThrowCoins");
		}
		
		// Plays the down sound only on frames tagged "DIE_AFTER_DOWN".
		if(arg2.frames[arg3].eventInfo == "DIE_AFTER_DOWN") {
			UnitySingleton<AudioManager>.instance.PlaySound("DieAfterDown", false);
		}
	}
	
	IEnumerator ThrowCoins() {
		int iCoinIndex = 0;
		int iGoldIndex = 0;
		
		int iCoinCount = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.GETMaxCoin;
		int iGoldCount = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETStatInfo.GETMaxGold;
		
		bool isCoinEnd = false;
		bool isGoldEnd = false;
		bool isCoin = true;
		ItemManager manager = UnitySingleton<ItemManager>.instance;
		
		// Splits coinTime evenly over all drops: a coinTime of 3 with 10 coins and 5 gold gives
		// 0.2 s per step.
		float intervalTime = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.coinTime / (iCoinCount + iGoldCount);
		
		tk2dSpriteAttachPoint attachPoint = GetComponent<tk2dSpriteAttachPoint>();
		Transform coinShowPos = null;
		if(attachPoint) {
			// Uses the last attach point named "Coin"; if there is none, items spawn at the boss.
			for(int i=0; i<attachPoint.attachPoints.Count; i++) {
				if(attachPoint.attachPoints[i].name == "Coin") {
					coinShowPos = attachPoint.attachPoints[i];
				}
			}
		}
		
		while(!isCoinEnd || !isGoldEnd) {
			GameObject item = null;
			Vector3 showPos = Vector3.zero;
			if(coinShowPos != null) {
				showPos = coinShowPos.position;
			}
			else {
				showPos = transform.position;
			}
			// Drops alternate coin, gold, coin while both remain, and the rest of one type follows
			// once the other runs out. The pass that finds a type exhausted spawns nothing but
			// still waits. For 2 coins and 1 gold the sequence is coin, gold, coin, then two empty
			// waits.
			if(isCoin) {
				if(iCoinIndex < iCoinCount) {
					item = manager.GetItem(gCoinItem, showPos, false);
					
					iCoinIndex++;
				}
				else {
					isCoinEnd = true;
				}
				
				isCoin = (isGoldEnd && !isCoinEnd) ? true : false;
			}
			else {
				if(iGoldIndex < iGoldCount) {
					item = manager.GetItem(goldItem, showPos, false);
					
					
					iGoldIndex++;
				}
				else {
					isGoldEnd = true;
				}
				
				isCoin = (!isCoinEnd || isGoldEnd) ? true : false;
			}
			
			//코인 이동 이벤트 변경
			if(item) {
				// Launches each item left and up at random speeds within the boss's configured
				// ranges.
				item.rigidbody2D.velocity = (Vector2)(Vector3.left * MathHelper.GetProbability(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.coinMinLeftVelocity, 
				UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.coinMaxLeftVelocity)) + 
				(Vector2)(Vector3.up * MathHelper.GetProbability(UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.coinMinUpVelocity, 
				UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.coinMaxUpVelocity));
			}
			
			yield return new WaitForSeconds(intervalTime);
		}
		
		NextStageMove();
		
		yield break;
	}
	
	protected virtual void NextStageMove() {
		// The flag ensures the victory event is triggered only once.
		if(!isFinalUINextAction) {
			isFinalUINextAction = true;
			UnitySingleton<InGamePlayManager>.instance.GetPlayer.GameClearVictoryEvent(1f);

		}	
	}

	/// <summary>
	/// Empty hook for subclasses; it is assigned as the animator's completion callback.
	/// </summary>
	protected virtual void BossDieComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
	}
	
	IEnumerator MaxPositionLine() {
		// Waits frame by frame until the knocked-back boss reaches the x limit. It then stops the
		// body, snaps x to the limit and shifts y by YHeightConvert (0 by default).
		while(transform.position.x < UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertMaxPosX) {
			yield return null;
		}
		
		if(rigidbody2D != null) {
			rigidbody2D.velocity = Vector2.zero;
		}
		
		transform.position = (Vector3.right * UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETDieAfterRevertMaxPosX) + (Vector3.up * (transform.position.y + YHeightConvert()));
	}
	
	protected virtual float YHeightConvert(float convertPos = 0f) {
		return convertPos;
	}
	
	/// <summary>
	/// Lowers the parent's alpha by alphaMinus each frame until it drops below 0 (about 200 frames
	/// at 0.005 from 1), then stops the camera shake.
	/// </summary>
	protected IEnumerator AlphaEventBegin() {
        AlphaEventStart();

        Color bossSpriteColor = parent.GETColor;
        while(bossSpriteColor.a >= 0f) {
            yield return null;
            bossSpriteColor.a -= alphaMinus;
            parent.GETColor = bossSpriteColor;
        }

        UnitySingleton<CameraController>.instance.CameraShakeStop(0.01f);
        
		AlphaEventEnd();
		
        yield break;
    }

    protected virtual void AlphaEventStart() {}

    protected virtual void AlphaEventEnd() {}
	
	/// <summary>
	/// The base version only cancels a pending BossDieEventStop invoke; subclasses add their own
	/// end steps.
	/// </summary>
	protected virtual void BossDieEventStop() {
		CancelInvoke("BossDieEventStop");
	}
	
	public override void OnLeave(System.Action callback) {
		base.OnLeave(callback);
	}
}
