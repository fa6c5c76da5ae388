/*
 * Screen-wide boss attack run as a chain of callbacks and coroutines. ShowEffect centres the
 * transparent sprite on the camera and fades it in, then plays SkillAttack once it is fully
 * opaque. The end of that animation fires the laser animator. The laser's completion starts a
 * colour flash and a row of explosions across the camera width at the player's height, each with a
 * fire wall at ground level. After the last explosion the camera shake stops and the sprite blinks
 * before HideEffect.
 */
using UnityEngine;
using System.Collections;

public class Skill_DongTakMK : Skill_BossSkillBase {

    public tk2dSpriteAnimator mkLazerAnimator;
    public int damageCount = 0;
    public int explosionCounter = 0;
    public float explosionBetweenTime = 0;
    public tk2dSprite dongtakMKFlashSprite;
    public float dongtakMKFlashClipTime = 0.3f;

    private tk2dSprite dongtakMKSprite;

    public override void ShowEffect () {
		base.ShowEffect ();
		mkLazerAnimator.gameObject.SetActive (false);
		UnitySingleton<CameraController>.instance.CameraShakeStart (LANVAREX.CameraShakeType.Roll, true);
		dongtakMKSprite = GetComponent<tk2dSprite> ();
		dongtakMKSprite.color = new Color (1, 1, 1, 0);
        // The negative X scale mirrors the sprite while enlarging it 2.5 times.
        Animator.Sprite.scale = Vector3.right * -2.5f + Vector3.up * 2.5f;

        UnityEngine.GameObject attackTexture = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETShadowAttackTexture;
        if(attackTexture != null) {
            attackTexture.GetComponent<tk2dSprite>().SortingOrder = -2;
        }
        Position = UnitySingleton<InGamePlayManager>.instance.GETCamera.transform.position;
        // Passes an AlphaTime of 1, so the fade-in lasts about one second.
        StartCoroutine ("Tk2dSpriteAddAlpha", 100f * 0.01f);
		UnitySingleton<AudioManager>.instance.PlaySound ("DongTackMKIntroScene", false);
		dongtakMKFlashSprite.gameObject.SetActive (false);
	}

    IEnumerator FlashSpriteDisplay() {
        yield return null;
        dongtakMKFlashSprite.gameObject.SetActive(true);
        int index = 0;
        // Each colour gets alpha 0.3, so Color.clear becomes a translucent black step in the
        // white, red, black cycle.
        Color[] colors = new Color[3] { Color.white, Color.red, Color.clear };
        int count = colors.Length;
        for (int i = 0; i < count; i++) {
            colors[i].a = 0.3f;
        }
        // Overwrites the field, so each colour lasts 0.01 / 3 seconds.
        dongtakMKFlashClipTime = 0.01f;
        float intervalTime = dongtakMKFlashClipTime / count;
        while(true) {
            // Loops until StopFlashSprite deactivates the flash object.
            if(dongtakMKFlashSprite.gameObject.activeSelf == true) {
                dongtakMKFlashSprite.color = colors[index++ % count];
                yield return new WaitForSeconds(intervalTime);
            } else {
                yield break;
            }
        }
    }

    void StopFlashSprite() {
        dongtakMKFlashSprite.gameObject.SetActive(false);
        // Stopped by name, matching how LaserComplete starts it with a string.
        StopCoroutine("FlashSpriteDisplay");
    }

    IEnumerator Tk2dSpriteAddAlpha(float AlphaTime) {
		float time = 0.01f;
		// With time 0.01 and AlphaTime 1, alpha rises 0.01 per step and reaches 1 after about 100
		// steps.
		float addValue = (1.0f/AlphaTime) * time;
		Color color = dongtakMKSprite.color;
		while(color.a < 1f) {
			yield return new WaitForSeconds(time);
			color.a += addValue;
			dongtakMKSprite.color = color;
		}

		TK2DHelper.PlayAnimation (gameObject, "SkillAttack");
		yield break;
	}
	void FaceInComplete() {
        mkLazerAnimator.AnimationCompleted = LaserComplete;
        mkLazerAnimator.gameObject.SetActive (true);
		mkLazerAnimator.PlayFromFrame (0);
		UnitySingleton<AudioManager>.instance.PlaySound ("DongTakMKVoice01", false);
		UnitySingleton<AudioManager>.instance.PlaySound ("DongTackMKLaser", false);
	}

	/// <summary>
	/// The callback is cleared and the laser reset and hidden, so the next cast starts it from
	/// frame 0 again.
	/// </summary>
	void LaserComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		StartCoroutine ("FlashSpriteDisplay");
		StartCoroutine ("ExplosionEvent");
		mkLazerAnimator.AnimationCompleted = null;
		mkLazerAnimator.transform.localPosition = Vector3.zero;
		mkLazerAnimator.gameObject.SetActive (false);
	}
	IEnumerator ExplosionEvent() {

		float cameraInXLength = UnitySingleton<InGamePlayManager>.instance.GETCamera.GETLineLengthForResolution (LANVAREX.CameraResolutionDir.Dir_X);
		// The spacing is computed before cameraInXLength is reused as the running X position
		// starting at -1. With a camera width of 10 and explosionCounter 4, explosions land at X =
		// -1, 1.5, 4, 6.5 and 9.
		float resultXPos = cameraInXLength / (float)explosionCounter;
		float playerYPos = UnitySingleton<InGamePlayManager>.instance.GetPlayer.transform.position.y;
		cameraInXLength = -1;
		int maxCount = 0;
		// Runs explosionCounter + 1 times because the count starts at 0 and the test is inclusive.
		while(maxCount <= explosionCounter) {
			// m_fMaxValue is truncated to an int for each explosion's damage.
			int lazerDamage = (int)m_fMaxValue;
			EffectDamageBase explosion = UnitySingleton<EffectManager>.instance.ShowDamageEffect ("Public_NewExplosion", Vector3.zero, 1, false, null, null);
			if(explosion.GetComponent<BoxCollider2D>()) {
				Destroy (explosion.GetComponent<BoxCollider2D>());
			}
			GameObject fireWall = UnitySingleton<EffectManager>.instance.ShowEffect ("Public_FireWall", Vector3.zero, null, FireWallComplete);
            if(fireWall.GetComponent<BoxCollider2D>()) {
                Destroy(fireWall.GetComponent<BoxCollider2D>());
            }
            fireWall.transform.position = Vector3.right * cameraInXLength + Vector3.up * (UnitySingleton<InGamePlayManager>.instance.GetPlayer.GroundPosition.y - 0.5f);
            explosion.gameObject.layer = LANVAREX.LayerNumber.PCWeapoLayer;
			explosion.SetDamage (lazerDamage, false);
			explosion.transform.position = Vector3.right * cameraInXLength + Vector3.up * playerYPos;
			cameraInXLength += resultXPos;
			maxCount++;
            // The public value is overwritten on every pass, so the gap between explosions is
            // always 0.1 seconds.
            explosionBetweenTime = 0.1f;
            // On the final pass the flash is stopped before the last wait.
            if(maxCount > explosionCounter) {
                StopFlashSprite();
            }
			yield return new WaitForSeconds(explosionBetweenTime);
		}
		UnitySingleton<CameraController>.instance.CameraShakeStop (0.01f);
		StartCoroutine ("SpriteScaleHide");

		yield break;
	}
	void FireWallComplete(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		arg1.gameObject.SetActive (false);
	}
    protected override void EffectTriggered(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3) {
        
    }
    protected override void endAnimation(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) {
		if(dongtakMKSprite != null) {
			// Only an animation end after the fade-in has completed starts the laser; ends while
			// alpha is below 1 are ignored.
			if(dongtakMKSprite.color.a >= 1f) {
				FaceInComplete ();
			}
		}
    }
	public override void HideEffect() {
		UnitySingleton<AudioManager>.instance.StopSound ("DongTackMKIntroScene");
		CameraInDamage ();
		mkLazerAnimator.SetFrame (0);
		base.HideEffect ();
	}

	protected override void Update() {
		if( dongtakMKSprite != null &&
		   gameObject != null &&
		   gameObject.activeSelf ) {
			// Reapplied every frame; this override does not call base.Update.
			dongtakMKSprite.SortingOrder = -1;
		}
    }

	IEnumerator SpriteScaleHide() {
		float fDelay = 0.025f;
		int fadeCounter = 0;
		bool isClear = true;
		// fadeCounter rises only on white steps, so six blinks take twelve 0.025 s steps, about
		// 0.3 seconds, before HideEffect.
		while(fadeCounter < 3 * 2) {
			dongtakMKSprite = GetComponent<tk2dSprite> ();
			if (isClear == true) {
				UnitySingleton<TK2DHelper>.instance.SetColor (dongtakMKSprite, Color.clear);
			} else {
				UnitySingleton<TK2DHelper>.instance.SetColor (dongtakMKSprite, Color.white);
				fadeCounter++;
			}
			isClear = !isClear;
			yield return new WaitForSeconds (fDelay);
		}
		HideEffect ();
		yield break;
	}
}
