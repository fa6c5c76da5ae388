/*
 * Base for item pickup effects. It keeps the effect on the player's position every frame and gives
 * subclasses AlphaTime as their fade length.
 */
using UnityEngine;

/// <summary>
/// アイテム取得時のエフェクト基底クラス
/// </summary>
public class ItemEffectBase : EffectBase {

	public float AlphaTime;

	PCBehavior mPC = null;

	protected PCBehavior PlayerCharacter
	{
		get
		{
			if(mPC == null)
			{
				mPC = UnitySingleton<InGamePlayManager>.instance.GetPlayer;
			}
			return mPC;
		}
	}

	// PCキャラクターの座標にエフェクトを合わせる
	protected override void Update()
	{
		Position = PlayerCharacter.transform.position;
	}
}
