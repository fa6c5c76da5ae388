/*
 * Shows a barrier effect at a boss body collider's centre when a player weapon, player effect, NPC
 * body or NPC effect enters it. BodyDamagedTrigger is passed along with that effect, and it places
 * a barrier circle at the same spot.
 */
using UnityEngine;

public class BossBodyBehavior : MonoBehaviour {
    /// <summary>
    /// Assigned in Start; the effect positions below read it.
    /// </summary>
    BoxCollider2D BodyCollision;

	// Use this for initialization
	void Start () {
        BodyCollision = GetComponent<BoxCollider2D>();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other != null)
        {
            if (other.gameObject.layer == LANVAREX.LayerNumber.PCWeapoLayer ||
                other.gameObject.layer == LANVAREX.LayerNumber.PCGEffectLayer ||
                other.gameObject.layer == LANVAREX.LayerNumber.NPCBodyLayer ||
                other.gameObject.layer == LANVAREX.LayerNumber.NPCGEffectLayer)
            {
                ShowBarrierEffect();
            }
        }
    }

    protected virtual void ShowBarrierEffect()
    {
        // The position is the collider object's position plus its centre offset (scaled by ones,
        // so unchanged).
        UnitySingleton<EffectManager>.instance.ShowEffect(
            "Public_Barrier",
            BodyCollision.gameObject.transform.position + MathHelper.VectorMultiply(
            new Vector3(1f, 1f, 1f),
            BodyCollision.center),
            BodyDamagedTrigger
        );
    }

    private void BodyDamagedTrigger(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2, int arg3)
    {
        GameObject barriercircle = UnitySingleton<EffectManager>.instance.ShowEffect(
                "Public_BarrierCircle",
                BodyCollision.gameObject.transform.position + MathHelper.VectorMultiply(
                new Vector3(1f, 1f, 1f),
                BodyCollision.center)
            );

        // Draws the circle one sorting order above the boss sprite when one exists, and unflipped.
        tk2dSprite spr = this.gameObject.GetComponent<tk2dSprite>();
        if (spr != null)
        {
            barriercircle.GetComponent<tk2dSprite>().SortingOrder = spr.SortingOrder + 1;
        }

        barriercircle.GetComponent<tk2dSpriteAnimator>().Sprite.FlipX = false;
    }
}
