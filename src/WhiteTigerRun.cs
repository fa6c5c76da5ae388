/*
 * Damage effect that also sends SetSnowBallMustDie to each target before damage.
 */
using UnityEngine;

public class WhiteTigerRun : EffectDamageBase
{
	protected override void DamageBeforeProcess(Transform target)
	{
		base.DamageBeforeProcess(target);
		target.SendMessage("SetSnowBallMustDie", SendMessageOptions.DontRequireReceiver);
	}
}
