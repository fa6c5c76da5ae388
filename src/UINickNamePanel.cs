/*
 * Fills a character card with the selected character's icon, decoded nickname, level and
 * experience progress, read from the account, data and network table singletons.
 */
using UnityEngine;
using System;
using System.Text;

public class UINickNamePanel : UIPanelBase
{
	#region Public Var

	public UISprite nickNameCharacterIcon;
	public UILabel nickNameName;
	public UILabel nickNameLevel;
	public UISlider nickNameExpBar;


	#endregion


	#region Public Method

	// 각 마을에서 닉네임CG의 정보 설정
	public void SetNickNameInfo()
	{
		// The icon sprite name is built from the lowercased character name as "icon_{name}_on".
		nickNameCharacterIcon.spriteName = string.Format("icon_{0}_on",
			Singleton<PlayerAccountManager>.instance.SelectIDName(Singleton<PlayerAccountManager>.instance.GETCharacterID).ToLower());

		// The stored nickname is Base64 text of UTF-8 bytes and is decoded before display.
		string decodeText = Encoding.UTF8.GetString(Convert.FromBase64String(CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.nick_name)));

		nickNameName.text = decodeText;

		int currentLevel = Singleton<PlayerAccountManager>.instance.CharacterLevel;
		nickNameLevel.text = string.Format("Lv. {0}", currentLevel);

		// 2016.05.11 - 수치 세팅
		float nextNeedCumulativeExp = UnitySingleton<DataManager>.instance.GETPCCumulativeExp(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id, currentLevel);
		float nextNeedExp = UnitySingleton<DataManager>.instance.GETPCNextExp(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id, currentLevel);

		// 현재 캐릭터의 경험치
		float currentCharacterExp = nextNeedCumulativeExp - Singleton<PlayerAccountManager>.instance.GETCharacterExp;

		// 현재 레벨에 도달할 수(달성) 있는 경험치 정보
		float resultCurrentNeedExp = nextNeedExp - currentCharacterExp;

		// Fraction of the level bar. With cumulative 1000, next 300 and account exp 850, the
		// remainder is 1000 - 850 = 150 and the earned part is 300 - 150 = 150, so the bar shows
		// 150 / 300 = 0.5.
		float resultPercent = (resultCurrentNeedExp / nextNeedExp);

		nickNameExpBar.value = resultPercent;
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
	}

	public override void Init()
	{
		base.Init();
	}

	#endregion


	#region Private Method

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	#endregion
}
