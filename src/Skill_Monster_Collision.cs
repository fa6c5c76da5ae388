/*
 * Uses the same trigger rule as the boss version but with a fixed Attack1 clip: contact on any
 * layer outside the listed set starts Attack1 on the parent unless it is already playing. The
 * handler is virtual so subclasses can replace it.
 */
using UnityEngine;

using LANVAREX;

/// <summary>
/// Monster 스킬 컬리젼
/// </summary>
public class Skill_Monster_Collision : MonoBehaviour
{
	void Start()
	{

	}

	protected virtual void OnTriggerEnter2D(Collider2D other)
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
				// 애니메이션 시작 금지
				break;
			default :
				// The clip name is fixed, so the parent must have an animation named Attack1.
				if (TK2DHelper.IsPlaying(transform.parent.gameObject, "Attack1") == false)
				{
					TK2DHelper.PlayAnimation(transform.parent.gameObject, "Attack1");
				}
				break;
		}
	}
}
