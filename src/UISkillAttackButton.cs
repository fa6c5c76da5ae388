/*
 * Runs the cooldown of one skill button. Awake reads the cooldown from the current character's
 * skill list, using the number after the last underscore in the object name. CoolDownEventStart
 * marks the skill unavailable, fills the overlay and starts a timer; Update drains the overlay
 * while the timer sets the skill available again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANVAREX;

public class UISkillAttackButton : MonoBehaviour
{
	public UISprite m_InActiveSprite;
	private float mfCoolDownTime;
	public bool mIsAvailable = true;

	List<SkillInfo> skillInfo = new List<SkillInfo>();

	// Use this for initialization
	void Awake()
	{
		PlayerCharacterType characterType = PlayerCharacterType.None;

		// Experience mode uses its own selected character, and every other mode uses the normal
		// selection.
		if(UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
			characterType = Singleton<PlayerAccountManager>.instance.ExperienceSelectChar;
		else
			characterType = Singleton<PlayerAccountManager>.instance.selectChar;

		skillInfo.Clear ();
		skillInfo = UnitySingleton<DataManager>.instance.GetSkillInfoList(characterType);

		string[] SplitArray = gameObject.name.Split('_');
		// The last part of the name is a 1-based skill slot. "Skill_2" gives 2, which reads
		// skillInfo[1]. A non-numeric suffix throws, and a slot beyond the list leaves the
		// cooldown at 0.
		int getAfter =  System.Convert.ToInt32(SplitArray[SplitArray.Length - 1]);

		for (int i = 0; i < skillInfo.Count; i++) {
			if(i + 1 == getAfter)
			{
				mfCoolDownTime = skillInfo[i].CoolTime;
				break;
			}
		}
	}

	void Start()
	{
		m_InActiveSprite.fillAmount = 0;
	}

	void OnEnable()
	{
		// Disabling the object stops its coroutines, so an unfinished cooldown would never clear.
		// Enabling it again restarts the full cooldown.
		if(!mIsAvailable)
		{
			CoolDownEventStart();
		}
	}

	void Update()
	{
		if(m_InActiveSprite.fillAmount > 0f)
		{
			var time = Time.deltaTime;
			// The overlay drops by deltaTime divided by the cooldown each frame, so it empties in
			// about the cooldown time. With a 4-second cooldown at 60 fps, that is about 0.0042
			// per frame.
			var width = (1f / mfCoolDownTime) * time;
			m_InActiveSprite.fillAmount -= width;
		}
	}

	public void CoolDownEventStart()
	{
		// StartCoroutine cannot run on an inactive object, so an inactive button does not start a
		// cooldown at all.
		if(gameObject.activeSelf)
		{
			mIsAvailable = false;
			StartCoroutine(WaitingCoolTime());
			m_InActiveSprite.fillAmount = 1f;
		}
	}

	IEnumerator WaitingCoolTime()
	{
		yield return new WaitForSeconds(mfCoolDownTime);
		mIsAvailable = true;
	}

	public bool IsAvailable()
	{
		return mIsAvailable;
	}
}
