/*
 * Starts a boss attack when this trigger meets anything outside the listed player, NPC and flow
 * layers. The parent then plays the animation named by attackAnimationName unless that animation
 * is already playing, so repeated contacts do not restart it.
 */
using UnityEngine;

using LANVAREX;


/// <summary>
/// Boss skill collision.
/// </summary>
public class Skill_Boss_Collision : MonoBehaviour
{
	public string attackAnimationName = string.Empty;
	
	void Start()
	{

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.gameObject.layer)
		{
			case LayerNumber.FLOWGroupLayer :
			case LayerNumber.BOSSFLOWGroupLayer1 :
			case LayerNumber.BOSSFLOWGroupLayer2 :
			case LayerNumber.PCBodyLayer :
			case LayerNumber.PCWeapoLayer :
			case LayerNumber.PCGEffectLayer :
			case LayerNumber.PCGroundLayer :
			case LayerNumber.NPCGEffectLayer :
			case LayerNumber.NPCGroundLayer :
			case LayerNumber.NPCWeaponLayer :
				// Layer 체크는 해주되 펑션 시작은 시작되지 않게 한다
				break;
			default :
				// The animation runs on the parent, so this collider must sit on a child object.
				if (TK2DHelper.IsPlaying(transform.parent.gameObject, attackAnimationName) == false)
				{
					TK2DHelper.PlayAnimation(transform.parent.gameObject, attackAnimationName);
				}
				break;
		}
	}
}
