/*
 * An item effect drawn just behind the player's sprite. Its sorting order is set to the player's
 * order minus one on show and again every frame, so it stays behind if the player's order changes.
 * It is enlarged to 1.5 times for the jangbi character, and its colour returns to white when
 * hidden.
 */
using UnityEngine;

public class MultipleItemEffect : ItemEffectBase
{
    tk2dSprite attackSprite;

    void OnEnable()
    {
        // The sprite is fetched again on each enable, so a pooled reuse picks up the current
        // component.
        attackSprite = GetComponent<tk2dSprite>();
    }

    protected override void Update()
    {
        base.Update();

        if(attackSprite != null)
        {
            attackSprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
        }

        
    }

    public override void ShowEffect()
    {
        base.ShowEffect();

        if(Singleton<PlayerAccountManager>.instance.selectChar == LANVAREX.PlayerCharacterType.jangbi)
        {
            // Only the jangbi character sets the scale; for others this method leaves the current
            // scale as it is.
            transform.localScale = Vector3.one * 1.5f;
        }

        GetComponent<tk2dSprite>().SortingOrder = UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETSprite.SortingOrder - 1;
    }

    public override void HideEffect()
    {
        Sprite.color = Color.white;
        base.HideEffect();
    }

}
