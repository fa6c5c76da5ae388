/*
 * Shows or hides a character's booster effect and maps an integer buff type to a buff icon and an
 * aura animation prefix, then restarts that animation at 8 frames per second.
 */
using UnityEngine;

public class CharacterBoosterController : MonoBehaviour
{
	public UISprite buffIcon;

	public UICustomSpriteAnimation buffAnimation;

	public void SetBoosterActivate(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}

	public void SetBuff(int buffType)
	{
		buffAnimation.SetFramesPerSecond(8);
		// A buffType other than 1, 2 or 3 keeps the previous icon and prefix, but the animation
		// still restarts.
		switch (buffType)
		{
		case 1:
			buffIcon.spriteName = "icon_buff_attack";
			buffAnimation.SetNamePrefix("Aura_yellow");
			break;
		case 2:
			buffIcon.spriteName = "icon_buff_hp";
			buffAnimation.SetNamePrefix("Aura_red");
			break;
		case 3:
			buffIcon.spriteName = "icon_buff_sp";
			buffAnimation.SetNamePrefix("Aura_blue");
			break;
		}
		buffAnimation.ResetToBeginning();
	}
}
