/// <summary>
/// Horse stat info.
/// 말 획득 아이템 처리
/// </summary>

using UnityEngine;

using LANVAREX;


public class HorseStatInfo : ItemBaseStatInfo 
{
	/// <summary>
	/// 부딪칠 경우
	/// </summary>
	/// <param name='go'>
	/// 부딪친 게임오브젝트
	/// </param>
	protected override void TriggerEnterEventBody(GameObject go)
	{
		base.TriggerEnterEventBody(go);
		
		// Picking up this item makes the player begin the horse event.
		UnitySingleton<InGamePlayManager>.instance.GetPlayer.SendMessage("BeginHorseEvent", SendMessageOptions.DontRequireReceiver);
	}
}
