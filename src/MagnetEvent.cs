/*
 * Each frame, keeps the magnet sprite drawn one sorting order above the player's weapon sprite.
 * Enabling it starts its scale tween and alpha fade. ScaleComplete restarts the tween from
 * beginScale to endScale, makes the sprite fully opaque again and fades it again.
 */
using UnityEngine;

public class MagnetEvent : MonoBehaviour
{
    bool isMagnetEvent;
    public float alphaUpDuration = 1f;
    public Vector3 beginScale;
    public Vector3 endScale;
    public float scaleDuration;

    tk2dSprite magnetSprite;
    tk2dSprite pcWeaponSprite;

    TweenScale tweenScale;

    // Use this for initialization
    void OnEnable()
    {
        isMagnetEvent = true;
        if (magnetSprite == null)
        {
            magnetSprite = GetComponent<tk2dSprite>();
        }

        // The weapon sprite is fetched only when a player weapon exists. Once found, it is cached.
        if (pcWeaponSprite == null)
        {
            if (InGamePlayManager.instance.GetPlayerWeapon != null)
            {
                pcWeaponSprite = InGamePlayManager.instance.GetPlayer.GETWeaponSprite;
            }
        }
        
        if (tweenScale == null)
        {
            tweenScale = GetComponent<TweenScale>();
        }
        tweenScale.enabled = true;
        AlphaShowDown();
    }

    void OnDisable()
    {
        isMagnetEvent = false;
    }

    void AlphaShowDown()
    {
        TK2DHelper.SpriteSubAlpha(magnetSprite, alphaUpDuration);
    }

    public void ScaleComplete()
    {
		NGUIHelper.SetTweenScale (tweenScale, beginScale, endScale, scaleDuration);
        magnetSprite.color = new Color(1f, 1f, 1f, 1f);
        AlphaShowDown();
    }

    void Update()
    {
        if (isMagnetEvent && magnetSprite != null && pcWeaponSprite != null)
        {
            magnetSprite.SortingOrder = pcWeaponSprite.SortingOrder + 1;
        }
    }
}
