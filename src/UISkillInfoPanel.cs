/*
 * Lists the selected character's skills, marking locked ones with their unlock level and flagging
 * newly unlocked ones once. Each enable rebuilds the labels from the skill list. Closing only
 * deactivates the object, so the next show runs OnEnable again.
 */
using UnityEngine;

/// <summary>
/// 스킬 정보 표시를 위한 팝업.
/// </summary>
public class UISkillInfoPanel : UIPanelBase
{
    // 스킬 레벨 제한.
    public UILabel[] skillSealOffLevel;

    // 스킬 이름.
    public UILabel[] skillName;

    // 스킬 정보.
    public UILabel[] skillInfo;

    // 센터 이미지.
    public UISprite[] skillCenterImage;

    // 스킬 이미지.
    public UISprite[] skillImage;

    // 닫기 버튼.
    public GameObject closeButton;

    // 스킬 타이틀.
    public UILabel skillTitle;

    /// <summary>
    /// Indexed in parallel with the skill list, like the other arrays; each array needs at least as
    /// many entries as there are skills.
    /// </summary>
    public UISprite[] skillNewMarkSprites;

	/// <summary>
	/// Popup close event.
	/// </summary>
	/// <param name="go">Go.</param>
	protected override void PopupClose(GameObject go)
	{
	}

    void OnEnable()
    {
        var skillInfoList = UnitySingleton<DataManager>.instance.GetSkillInfoList(Singleton<PlayerAccountManager>.instance.selectChar);

		for (int i = 0; i < skillInfoList.Count; i++)
		{
			string characterID = Singleton<PlayerAccountManager>.instance.GETCharacterID;
			int characterLevel = skillInfoList[i].CharacterLevel;

			// For each skill whose unlock flag is saved for this character and level, the new mark
			// shows on the first open only: the confirm key is set then, and later opens hide the
			// mark.
			if (CustomPlayerPrefs.GetBoolData(string.Format(NewMarkController.NewMarkSkillInfo.SkillSealOffKey, characterID, characterLevel)))
			{
				string skillSealOffConfirmKey = string.Format(NewMarkController.NewMarkSkillInfo.SkillSealOffConfirmKey, characterID, characterLevel);

				if (!CustomPlayerPrefs.GetBoolData(skillSealOffConfirmKey))
				{
					CustomPlayerPrefs.SetBool(skillSealOffConfirmKey, true);
					skillNewMarkSprites[i].gameObject.SetActive(true);
				}
				else
				{
					skillNewMarkSprites[i].gameObject.SetActive(false);
				}
			}
		}

		UnitySingleton<DataManager>.instance.SetText(skillTitle, 13000119);

        for (int i = 0; i < skillInfoList.Count; i++)
        {
            skillName[i].text = skillInfoList[i].SkillName;
            skillImage[i].spriteName = skillInfoList[i].SpriteName;
            // Turns literal backslash-n pairs from the data into real line breaks.
            var temp = skillInfoList[i].InfoText.Replace("\\n", "\n");
            skillInfo[i].text = temp.ToString();
            // A skill is unlocked once the character level reaches its level. For example, level
            // 10 against a level 15 skill shows the center image and the level text formatted with
            // 15.
            if (Singleton<PlayerAccountManager>.instance.CharacterLevel >= skillInfoList[i].CharacterLevel)
            {
                //센터 표시 OFF
                skillCenterImage[i].gameObject.SetActive(false);
                skillSealOffLevel[i].gameObject.SetActive(false);
            }
            else
            {
                //센터 표시 ON
                skillCenterImage[i].gameObject.SetActive(true);
                //특정 레벨 이상이 되면 해제.
                skillSealOffLevel[i].text = string.Format(UnitySingleton<DataManager>.instance.GetText(13000118), skillInfoList[i].CharacterLevel);
                skillSealOffLevel[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Awakes the init.
    /// </summary>
    public override void Awake_Init()
	{
		base.Awake_Init();

    }

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		base.Init();

		UIEventListener.Get(closeButton).onClick = CloseEvent;
    }

	private void CloseEvent(GameObject go)
	{
        gameObject.SetActive(false);
	}
}
