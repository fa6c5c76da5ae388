/*
 * Recovery effect that, when shown, sorts its sprite one order above the current boss sprite, so
 * it needs a boss present in the in-game manager.
 */
using UnityEngine;

/// <summary>
/// 体力回復エフェクト
/// </summary>
public class HPRecoveryEffectBase : EffectBase {

	protected override void AwakeInit()
	{
		base.AwakeInit();
	}

	protected override void Init()
	{
		base.Init();
	}

	public override void ShowEffect()
	{
		base.ShowEffect();
		
		Sprite.SortingOrder = UnitySingleton<InGamePlayManager>.instance.GETBossBehavior.GETSprite.SortingOrder + 1;
	}
}
