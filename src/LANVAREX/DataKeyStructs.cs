/*
 * Holds the game's shared string constants: keys for named values, asset bundle root names, and
 * resource folder paths built by joining a root to its subfolders. Many keys and paths contain
 * composite format items such as {0} and {1}, which callers fill in with string.Format. The path
 * properties read the current chapter from UnitySingleton<DataManager> or UtilManager on every
 * get, so the folder they return follows whatever chapter is selected at that moment. Static
 * fields are initialized in declaration order, and the prefix chains depend on that order.
 */
using System;

namespace LANVAREX
{
	/// <summary>
	/// Groups key strings as static readonly fields of a struct that has no instance state. Code
	/// uses the values, not the field names, so a field can be renamed freely, but editing a value
	/// changes the key that every lookup uses.
	/// </summary>
	public struct DataKey
	{
		public static readonly string InfinityContinueNeedJewel = "InfinityContinueNeedJewel";
		public static readonly string InfinityWarTodayNumber_Normal = "InfinityWarTodayNumber_Normal";
		public static readonly string InfinityWarTodayNumber_Hard = "InfinityWarTodayNumber_Hard";
		public static readonly string DisplayedCartoons = "DisplayedCartoons";
		public static readonly string OnlyOnceNewMarkRemoveConfirm = "OnlyOnceNewMarkRemoveConfirm";

		//UI_Popup용
		public static readonly string gameVersion = "gameVersion";					//Game Version Number
		public static readonly string firstAttendance = "firstAttendance";			//첫 출석체크인가?
		public static readonly string goodsPanelMoney = "goodsPanelMoney";
		public static readonly string goodsPanelJewel = "goodsPanelJewel";
		public static readonly string goodsPanelUpstone = "goodsPanelUpstone";
		public static readonly string goodsPanelMandu = "goodsPanelMandu";			//만두 갯수
		public static readonly string goodsPanelManduTime = "goodsPanelManduTime";

		public static readonly string invalidSessionError = "invalidSessionError";	//잘못된 세션코드 에러인가?
		public static readonly string deviceChangeSuccess = "deviceChangeSuccess";	//기존 디바이스에 재로그인 성공했는가?

		//디버그 팝업 관련
		public static readonly string DebugLevelUpUse = "DebugLevelUpUse";	//디버그용 레벨업 가능한가?
		public static readonly string DebugNeedLevel = "DebugNeedLevel";	//디버그용 레벨업 필요 레벨

		public static readonly string finalClearStageSetting = "finalClearStageSettings";


		//Facebook 관련
		public static readonly string promiseConfirm = "promiseConfirm";
		public static readonly string attendanceRewardConfirm = "attendanceRewardConfirm";
		public static readonly string loginFacebook = "loginFacebook";					//Facebook최초 로그인 유무
		public static readonly string facebookOauth = "facebookOauth";					// Facebook Oauth Code
		public static readonly string loginGalrelor = "loginGalrelor";				// Galrelor Login 유무
		public static readonly string deviceChange = "deviceChange";					//Device Change 유/무
		public static readonly string facebookLoginState = "facebookLoginState";			//Facebook 페이스북 를 통한 로그인 유무
		public static readonly string changeDeviceComplete = "changeDeviceComplete";		//디바이스 변경이 완료되었는가?

		//친구인원 수 체크
		public static readonly string friendMaxSize = "friendMaxSize";					// 친구 등록 최대 인원수 ( 기본 30명 )

		/// <summary>
		/// These item keys are shorter than their field names: itemLevel is "level" and itemDisable
		/// is "isDisable". Search by the value when tracing where a key is read.
		/// </summary>
		public static readonly string itemID = "itemID";
		public static readonly string itemDisable = "isDisable";
		public static readonly string itemIdx = "itemIdx";
		public static readonly string itemIconName = "itemIconName";
		public static readonly string itemLevel = "level";
		public static readonly string itemNumber = "number";
		public static readonly string itemGrade = "grade";
		public static readonly string itemStarGrade = "starGrade";
		public static readonly string itemName = "name";
		public static readonly string itemInfo = "info";
		public static readonly string itemSmallInfo1 = "smallInfo1";
		public static readonly string itemSmallInfo1Value = "smallInfo1Value";
		public static readonly string itemSmallInfo2 = "smallInfo2";
		public static readonly string itemSmallInfo2Value = "smallInfo2Value";
		public static readonly string itemBigPlaceInfo = "bigPlaceInfo";
		public static readonly string itemSmallPlaceInfo = "smallPlaceInfo";
		public static readonly string itemCardUpgrade = "cardUpgrade";

		public static readonly string UserNetKey = "UserNetKey";
		/// <summary>
		/// The value carries a "Final" suffix that the field name lacks; matching goes by the
		/// value.
		/// </summary>
		public static readonly string AllGameInfoOnlyOnceInit = "allGameInfoOnlyOnceInitFinal";

		public static readonly string QuestPlaying = "QuestPlaying";
		public static readonly string QuestCurrentID = "QuestCurrentID";
		public static readonly string QuestCurrentAchieveCurrent = "QuestCurrentAchieveCurrent";
		public static readonly string QuestCurrentAchieveMax = "QuestCurrentAchieveMax";
		public static readonly string QuestCurrentRewardID = "QuestCurrentRewardID";

		/// <summary>
		/// The Wait and Complete quest keys are format patterns that give one key per index:
		/// formatting QuestWaitID with 3 yields "QuestWaitID3". The Current keys above are single
		/// fixed keys.
		/// </summary>
		public static readonly string QuestWaitID = "QuestWaitID{0}";
		public static readonly string QuestWaitAchieveCurrent = "QuestWaitAchieveCurrent{0}";
		public static readonly string QuestWaitAchieveMax = "QuestWaitAchieveMax{0}";

		public static readonly string QuestCompleteID = "QuestCompleteID{0}";
		public static readonly string QuestCompleteAchieveCurrent = "QuestCompleteAchieveCurrent{0}";
		public static readonly string QuestCompleteAchieveMax = "QuestCompleteAchieveMax{0}";
		public static readonly string QuestCompleteObtainedItem = "QuestCompleteObtainedItem{0}";

		public static readonly string QuestNew = "QuestNew";
		public static readonly string MsgNew = "MsgNew";


		public static readonly string friendRequestNew = "friendRequestNew";

		public static readonly string createEquipWeaponNewConfirm = "createEquipWeaponNewConfirm";
		public static readonly string createEquipArmorNewConfirm = "createEquipArmorNewConfirm";
		public static readonly string createEquipPossibleLevel = "createEquipPossibleLevel";

		public static readonly string BGM = "BGM";
		public static readonly string SFXVOICE = "SFXVOICE";

		public static readonly string StuffTicketN = "Save_S_Ticket_N";
		public static readonly string StuffTicketS = "Save_S_Ticket_S";
		public static readonly string CardTicketN = "Save_C_Ticket_N";
		public static readonly string CardTicketS = "Save_C_Ticket_S";

		/// <summary>
		/// These fixed keys share the "Save_" prefix with SaveOther, so formatting SaveOther with
		/// "Coin" yields "Save_Coin", the same key as Money.
		/// </summary>
		public static readonly string Money = "Save_Coin";
		public static readonly string Jewel = "Save_Jewel";
		public static readonly string Mandu = "Save_Mandu";
		public static readonly string Upstone = "Save_Upstone";
		public static readonly string UserExp = "Save_UserExp";
		public static readonly string SaveOther = "Save_{0}";

		public static readonly string NextPlayStage = "Save_NextPlayStage";

		public static readonly string ClearTutorialStage = "ClearTutorialStage";
		public static readonly string ClearStage = "ClearStage";
		/// <summary>
		/// Formatting with 1 and 5 gives "Stage_1_5". GetNewStarStage appends "_New" to the same
		/// pattern, so the two keys for one stage never collide.
		/// </summary>
		public static readonly string GetStarStage = "Stage_{0}_{1}";
		public static readonly string GetNewStarStage = "Stage_{0}_{1}_New";

		public static readonly string Mandu_ChargeTime = "Save_Mandu_ChageTime";

		public static readonly string Tutorial = "Tutorial_Success";
		public static readonly string FinalClearStage = "FinalClearStage";

		public static readonly string GetStuffStage = "GetStuffStage";
		public static readonly string GetBossDungeonStuffStage = "GetBossDungeonStuffStage";

		/// <summary>
		/// These patterns put the argument at the front, e.g. Level with "A" gives "A_Level". If
		/// used without string.Format, the braces stay in the key as literal text.
		/// </summary>
		public static readonly string Level = "{0}_Level";

		public static readonly string SelcetChar = "SelcetChar";
		public static readonly string SelectSkill = "{0}Skill_Select";

		/// <summary>
		/// Each equip pattern takes a slot value: EquipWeaponID with 2 gives "Equip_Weapon2_ID".
		/// </summary>
		public static readonly string EquipWeaponID = "Equip_Weapon{0}_ID";
		public static readonly string EquipArmorID = "Equip_Armor{0}_ID";
		public static readonly string EquipTreasureID = "Equip_Treasure{0}_ID";

		public static readonly string FallDeathCount = "{0}_FallDeathCount";
		/// <summary>
		/// Both patterns take the same argument but use different prefixes: formatting each with
		/// "A" gives "Upgrade_A" and "UpgradeAdsConfirm_A".
		/// </summary>
		public static readonly string UpgradeItem = "Upgrade_{0}";
		public static readonly string UpgradeItemAdsConfirm = "UpgradeAdsConfirm_{0}";

		/// <summary>
		/// Needs five format arguments, {0} through {4}; string.Format throws FormatException if
		/// fewer are supplied.
		/// </summary>
		public static readonly string EventStageRewardConfirm = "{0}StageRewardConfirm_{1}_{2}_{3}_{4}";
		/// <summary>
		/// Prefix pattern giving one key per event name, e.g. "X" gives "XStageTodayConfirm";
		/// EventStageClearSelectPos below works the same way.
		/// </summary>
		public static readonly string EventStageTodayConfirm = "{0}StageTodayConfirm";
		public static readonly string EventStageClearSelectPos = "{0}StageClearSelectPos";

		// 추석 이벤트
		public static readonly string LorrovioEvening = "LorrovioEvening";
		public static readonly string LorrovioEventTodayConfirm = "LorrovioEventTodayConfirm";
		public static readonly string LorrovioThumEventExp = "LorrovioThumEventExp";
		public static readonly string LorrovioThumEventEquipUpgrade = "LorrovioThumEventEquipUpgrade";
		public static readonly string LorrovioPackageBuying = "LorrovioPackageBuying";
		public static readonly string LorrovioPackageBuyComplete = "LorrovioPackageBuyComplete";

		//할로윈 이벤트
		public static readonly string HalloweenEventing = "HalloweenEventing";


		//캐릭터 부스터 이벤트
		public static readonly string CharacterBoosterEventTodayConfirm = "CharacterBoosterEventTodayConfirm";

		//Space 생성에 실패했을때 던전 이동하는걸 Confirm으로 띄우기 위해
		public static readonly string SpaceCreateConfirm = "SpaceCreateConfirm";
	}

	/// <summary>
	/// Three fixed counts in rising order: 5, 10 and 15. They are static readonly ints rather than
	/// const, so callers read them at run time instead of inlining them.
	/// </summary>
	public struct EventDungeonClearRewardGameCount
	{
		public static readonly int reward1Count = 5;
		public static readonly int reward2Count = 10;
		public static readonly int rewardLastCount = 15;
	}

	public struct LorrovioEventInfo
	{
		/// <summary>
		/// Both factors are static readonly floats with the same value, 1.2, read at run time.
		/// </summary>
		public static readonly float expUp = 1.2f;
		public static readonly float equipUp = 1.2f;
	}
	/// <summary>
	/// 에디터 속도
	/// </summary>
	public struct FlowSpeed
	{
		/// <summary>
		/// flowTranslateSpeed is fixed. flowSpeedMultiple has no readonly, so any code can change
		/// it, and every reader of this shared static sees the change.
		/// </summary>
		public static readonly float flowTranslateSpeed = 4.5f;
		public static float flowSpeedMultiple = 1f;
	}

	/// <summary>
	/// These root names are plain static fields, not readonly, so each can be reassigned at run
	/// time and all later readers see the new value.
	/// </summary>
	public struct AssetBundleRoot
	{
		/*
		 * InGame AssetBundle RootName
		 */
		public static string InGameWeaponCollectionData = "InGameWeaponCollectionData";
		public static string InGameStage00Base = "InGameStage00Base";
		public static string InGameStage01Base = "InGameStage01Base";
		public static string InGameStage02Base = "InGameStage02Base";
		public static string InGameStage03Base = "InGameStage03Base";

		public static string InGameStage04Base = "InGameStage04Base";
		public static string InGameStage05Base = "InGameStage05Base";

		public static string InGamePCnWeapon = "InGamePCnWeapon";
		public static string InGameEtcEffect = "InGameEtcEffect";
		public static string InGameItemEffect = "InGameItemEffect";

		public static string InGameNPCEffect = "InGameNPCEffect";
		public static string InGamePCEffect = "InGamePCEffect";
		public static string InGameSuperAttackMonster = "InGameSuperAttackMonster";
		public static string InGameSuperAttack = "InGameSuperAttack";
		public static string InGameSuperAttackCharge = "InGameSuperAttackCharge";
		public static string InGamePublicEffect = "InGamePublicEffect";

		public static string InGameEvent = "InGameEvent";
		public static string InGameItem = "InGameItem";

		public static string InGameBaricade = "InGameBaricade";
		public static string InGameHorseEvent = "InGameHorseEvent";

		public static string InGameInfinityStage01 = "InGameInfinityStage01";
		public static string InGameInfinityStage02 = "InGameInfinityStage02";
		public static string InGameInfinityStage03 = "InGameInfinityStage03";
		public static string InGameInfinityStage04 = "InGameInfinityStage04";
		public static string InGameInfinityStage05 = "InGameInfinityStage05";

		public static string InGameStage00 = "InGameStage00";
		public static string InGameStage01 = "InGameStage01";
		public static string InGameStage02 = "InGameStage02";
		public static string InGameStage03 = "InGameStage03";
		public static string InGameStage04 = "InGameStage04";
		public static string InGameStage05 = "InGameStage05";
		public static string InGameStage06 = "InGameStage06";
		public static string InGameStage07 = "InGameStage07";
		public static string InGameStage08 = "InGameStage08";
		public static string InGameStage09 = "InGameStage09";
		public static string InGameStage10 = "InGameStage10";

		public static string InGameEtcResources = "InGameEtcResources";

		/*
		 * UI AssetBundle Rootname
		 */
		public static string UILobbyCardTextures = "UILobbyCardTextures";
		public static string UILobbyCharacterAtlas = "UILobbyCharacterAtlas";

		public static string UIBossAppearAtlas = "UIBossAppearAtlas";
		public static string UIItemEtcResources = "UIItemEtcResources";
		public static string UIItemResources = "UIItemResources";
		public static string UIPanelInGameResources = "UIPanelInGameResources";
		public static string UIPanelLobbyResources = "UIPanelLobbyResources";

		/*
		 * Etc AssetBundle Rootname
		 */
		public static string ParticleResources = "ParticleResources";
		public static string SoundBGMResources = "SoundBGMResources";
		public static string SoundSFXResources = "SoundSFXResources";
		public static string SoundVoiceResources = "SoundVoiceResources";
		public static string EtcResources = "EtcResources";
	}

	/// <summary>
	/// 2DToolkit Resources Path
	/// </summary>
	public struct TK2DResourcesPath
	{
		/// <summary>
		/// Every path below is built from TK2DPath by static initializers, which run in declaration
		/// order. A field placed above the one it concatenates would see null; string concatenation
		/// treats null as empty, so the prefix would be dropped without any error.
		/// </summary>
		public static string TK2DPath = "2DToolkitResources/";

		//Character
		public static string CharacterPath = TK2DPath+"Character/";
		/// <summary>
		/// Starts again from TK2DPath rather than CharacterPath, so it sits under the
		/// 2DToolkitCollectionDatas folder.
		/// </summary>
		public static string CharacterWeaponPath = TK2DPath + "2DToolkitCollectionDatas/Character/PC/";
		/// <summary>
		/// CharacterPath + "BOSS/" gives "2DToolkitResources/Character/BOSS/".
		/// </summary>
		public static string CharacterBOSSPath = CharacterPath + "BOSS/";
		public static string CharacterNPCPath = CharacterPath + "NPC/";
		public static string CharacterPCPath = CharacterPath + "PC/";

		public static string WeaponBasePath = TK2DPath + "CharacterWeapon/";
		/// <summary>
		/// Format pattern in which {0} appears three times and {1} twice. With "A" and "1" it gives
		/// "2DToolkitResources/CharacterWeapon/A/A1CollectionData/A1Collection". PCWeaponPath below
		/// drops the CollectionData folder and gives ".../A/A1Collection".
		/// </summary>
		public static string WeaponPath = WeaponBasePath + "{0}/" + "{0}" + "{1}" + "CollectionData/" + "{0}" + "{1}" + "Collection";
		public static string PCWeaponPath = WeaponBasePath + "{0}/" + "{0}" + "{1}" + "Collection";

		//EventPath
		public static string EventPath = TK2DPath + "Event/";
		public static string BossEventPath = EventPath + "BossEvent/";

		//ItemPath
		public static string ItemPath = TK2DPath + "Item/";

		//MapPath
		public static string MapPath = TK2DPath + "Map/";
		public static string BackGroundPath = TK2DPath + "BackGround/";

		public static string BossFieldPath = MapPath + "BossField/";
		/// <summary>
		/// Private; it only serves as the prefix for the two stage barricade paths below.
		/// </summary>
		private static string BarricadePath = MapPath + "Barricade/";
		public static string Stage123BarricadePath = BarricadePath + "BarricadeStage123/";
		public static string Stage45BarricadePath = BarricadePath + "BarricadeStage45/";

		//EffectPath
		public static string EffectBasePath = TK2DPath + "Effect/";

		public static string ItemEffectPath = EffectBasePath + "Item/";
		public static string NpcEffectPath = EffectBasePath + "NPC/";

		public static string PCEffectPath = EffectBasePath + "PC/";
		public static string PCCommonEffectPath = PCEffectPath + "Common/";
		public static string PCBladeEffectPath = PCEffectPath + "BladeEffect/";
		public static string PCBlowEffectPath = PCEffectPath + "BlowEffect/";
		public static string PCKuwanwooEffectPath = PCEffectPath + "Kuwanwoo/";
		public static string PCJangBiEffectPath = PCEffectPath + "JangBi/";
		public static string PCHorseEffectPath = PCEffectPath + "Horse/";
		public static string SuperAttackEffectPath = PCEffectPath + "SuperAttack/";
		/// <summary>
		/// Nests under SuperAttackEffectPath, giving
		/// "2DToolkitResources/Effect/PC/SuperAttack/SkillCard_Monster/".
		/// </summary>
		public static string SuperAttackEffectMonsterPath = SuperAttackEffectPath + "SkillCard_Monster/";
		public static string SuperAttackChargeEffectPath = PCEffectPath + "SuperAttackCharge/";

		public static string FlagEffectPath = EffectBasePath + "FLAG/";
		public static string PublicEffectPath = EffectBasePath + "PUBLIC/";
		public static string PublicCommonEffectPath = PublicEffectPath + "Common/";
		public static string PublicLockOnEffectPath = PublicEffectPath + "LockOn/";

		/// <summary>
		/// Unlike the fields above, these properties compute their path on every get, so the result
		/// follows the current chapter and nothing is cached.
		/// </summary>
		public static string CharacterNpcForStagesPath
		{
			// The number from UtilManager.ChapterConverter is inserted without padding, e.g. 3
			// gives "2DToolkitResources/Character/NPC/Stage3/".
			get { return string.Format("{0}Stage{1}/", CharacterNPCPath, UtilManager.ChapterConverter()); }
		}
		public static string GuerrillaCharacterNpcForStagesPath
		{
			get 
			{
				// Stays 0 for any guerrilla chapter outside the three cases, which gives a
				// "Stage0/" folder.
				int stage = 0;

				// The same three-case mapping is repeated in GuerrillaCharacterBossForStagesPath
				// and GuerrillaNpcStageEffectPath. Changing one without the others makes the NPC,
				// boss and effect folders point at different stages.
				switch(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter)
				{
					case (int)eGUERRILLA_CHAPTER.CHAPTER1:
						stage = 1;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER2:
						stage = 4;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER3:
						stage = 1002;
						break;
				}

				// CHAPTER2 maps to 4, so the result is "2DToolkitResources/Character/NPC/Stage4/".
				return string.Format("{0}Stage{1}/", CharacterNPCPath, stage);
			}
		}
		public static string GuerrillaCharacterBossForStagesPath
		{
			get 
			{
				int stage = 0;

				switch(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter)
				{
					case (int)eGUERRILLA_CHAPTER.CHAPTER1:
						stage = 1;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER2:
						stage = 4;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER3:
						stage = 1002;
						break;
				}

				// Uses the same mapping, but the folder takes a "Boss" suffix and still lives
				// under CharacterNPCPath, e.g. ".../Character/NPC/Stage4Boss/".
				return string.Format("{0}Stage{1}Boss/", CharacterNPCPath, stage);
			}
		}
		public static string BossCharacterNpcForStagesPath
		{
			get 
			{
				// Only CHAPTER4 is mapped, to 1; every other boss chapter yields "Stage0/".
				int stage = 0;

				switch(UnitySingleton<DataManager>.instance.GETBossDungeonChapter)
				{
					case (int)BossDataKey.eCHAPTER.CHAPTER4:
						stage = 1;
						break;
				}

				return string.Format("{0}Stage{1}/", CharacterNPCPath, stage);
			}
		}

		public static string BossCharacterBossForStagesPath
		{
			get 
			{
				int stage = 0;

				switch(UnitySingleton<DataManager>.instance.GETBossDungeonChapter)
				{
					case (int)BossDataKey.eCHAPTER.CHAPTER4:
						stage = 1;
						break;
				}

				// Boss variant of the folder above: CHAPTER4 gives
				// ".../Character/NPC/Stage1Boss/".
				return string.Format("{0}Stage{1}Boss/", CharacterNPCPath, stage);
			}
		}

		public static string MapStagesPath
		{
			// D2 pads the chapter to two digits, so chapter 3 gives
			// "2DToolkitResources/Map/Stage03/". The character paths above use unpadded numbers
			// instead.
			get { return string.Format("{0}Stage{1:D2}/", MapPath, UnitySingleton<DataManager>.instance.Chapter); }
		}

		/// <summary>
		/// HorseEvent root Path를 리턴
		/// </summary>
		public static string HorseEventPath
		{
			// Does not depend on the chapter; every get returns the same folder.
			get { return string.Format("{0}HorseEvent/", MapPath); }
		}

		public static string MapInfoForStagesPath
		{
			// Points to the MapInfo subfolder of the current chapter. The barricade, field,
			// monster, item, tutorial object and boss properties below all extend it, so each of
			// them re-reads the chapter through MapStagesPath.
			get { return string.Format("{0}MapInfo/", MapStagesPath); }
		}
		public static string BarricadesInfoForStagesPath
		{
			get { return string.Format("{0}Barricade/", MapInfoForStagesPath); }
		}
		public static string FieldsInfoForStagesPath
		{
			get { return string.Format("{0}Field/", MapInfoForStagesPath); }
		}
		public static string MonstersInfoForStagesPath
		{
			get { return string.Format("{0}Monster/", MapInfoForStagesPath); }
		}
		public static string ItemInfoStagePath
		{
			// Doubled braces are escapes, so the result still holds literal {0} and {1}. For
			// chapter 3 it is ".../Map/Stage03/MapInfo/Item/Stage{0}_{1}_Item", a pattern that
			// still needs a second string.Format call.
			get { return string.Format("{0}Item/Stage{{0}}_{{1}}_Item", MapInfoForStagesPath); }
		}

		public static string InfinityMapPath
		{
			// Has no trailing slash, so appended text lands directly after the name prefix: adding
			// "01" gives "2DToolkitResources/Map/InfinityStage/InfinityStage01". The guerrilla and
			// boss map paths below have the same form.
			get { return MapPath + "InfinityStage/InfinityStage"; }

		}
		public static string GuerrillaMapPath
		{
			get { return MapPath + "GuerrillaStage/GuerrillaStage"; }
		}
		public static string BossMapPath
		{
			get { return MapPath + "BossStage/BossStage"; }
		}

		public static string TutorialObjectInfoPath
		{
			get { return string.Format("{0}Object/", MapInfoForStagesPath); }
		}
		public static string TutorialBossInfoPath
		{
			get { return string.Format("{0}Boss/", MapInfoForStagesPath); }
		}

		public static string NpcStageEffectPath
		{
			// The effect folder for each chapter uses the same unpadded number as
			// CharacterNpcForStagesPath. The Special, FinalBoss and MiddleBoss properties each
			// append a subfolder to it.
			get { return string.Format("{0}Stage{1}/", NpcEffectPath, UtilManager.ChapterConverter()); }
		}
		public static string NpcStageSpecialEffectPath
		{
			get { return string.Format("{0}Special/", NpcStageEffectPath); }
		}
		public static string NpcStageFinalBossEffectPath
		{
			get { return string.Format("{0}FinalBoss/", NpcStageEffectPath); }
		}
		public static string NpcStageMiddleBossEffectPath
		{
			get { return string.Format("{0}MiddleBoss/", NpcStageEffectPath); }
		}

		public static string GuerrillaNpcStageEffectPath
		{
			get 
			{ 
				// Third copy of the guerrilla chapter mapping; chapters it does not map fall back
				// to "Stage0/".
				int stage = 0;

				switch(UnitySingleton<DataManager>.instance.GETGuerillaDungeonChapter)
				{
					case (int)eGUERRILLA_CHAPTER.CHAPTER1:
						stage = 1;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER2:
						stage = 4;
						break;
					case (int)eGUERRILLA_CHAPTER.CHAPTER3:
						stage = 1002;
						break;
				}

				return string.Format("{0}Stage{1}/", NpcEffectPath, stage); //Stage- NpcEffectPath 참조 경로 이펙트 경로로 사용할 경우 select 캐릭터 설정시 cluster의 last와 npc의 last 해상도가 달라지는 reference 문제가 생김 캐릭터 로드시 해당 경로 read
			}
		}
		public static string BossNpcStageEffectPath
		{
			// Inserts GETBossDungeonChapter directly, without the CHAPTER4-to-1 mapping that the
			// boss character paths use, so the folder number is the raw chapter value.
			get { return string.Format("{0}Stage{1}/", NpcEffectPath, UnitySingleton<DataManager>.instance.GETBossDungeonChapter); } //Stage- NpcEffectPath 참조 경로 이펙트 경로로 사용할 경우 select 캐릭터 설정시 cluster의 last와 npc의 last 해상도가 달라지는 reference 문제가 생김 캐릭터 로드시 해당 경로 read
		}
		public static string BossNpcStageSpecialEffectPath
		{
			// Builds the Special subfolder inline from the raw boss chapter instead of extending
			// BossNpcStageEffectPath; both produce the same prefix.
			get { return string.Format("{0}Stage{1}/Special/", NpcEffectPath, UnitySingleton<DataManager>.instance.GETBossDungeonChapter); } //Stage- NpcEffectPath 참조 경로 이펙트 경로로 사용할 경우 select 캐릭터 설정시 cluster의 last와 npc의 last 해상도가 달라지는 reference 문제가 생김 캐릭터 로드시 해당 경로 read
		}
		public static string GuerrillaNpcStageSpecialEffectPath
		{
			// Extends GuerrillaNpcStageEffectPath and so inherits its chapter mapping, e.g.
			// CHAPTER3 gives "2DToolkitResources/Effect/NPC/Stage1002/Special/".
			get { return string.Format("{0}Special/", GuerrillaNpcStageEffectPath); }
		}
		public static string GuerrillaNpcStageFinalBossEffectPath
		{
			get { return string.Format("{0}FinalBoss/", GuerrillaNpcStageEffectPath); }
		}
	}

	/// <summary>
	/// Sound Resources Path
	/// </summary>
	public struct SoundResourcesPath
	{
		public static string SOUNDPath = "SoundResocurces/";

		/// <summary>
		/// Each sound folder is SOUNDPath plus a subfolder, e.g. BGMPath is "SoundResocurces/BGM/".
		/// </summary>
		public static string BGMPath = SOUNDPath+"BGM/";
		public static string SFXPath = SOUNDPath+"SFX/";
		public static string VOICEPath = SOUNDPath+"VOICE/";
	}

	public struct NGUIResourcesPath
	{
		public static string NGUIPath = "NGUIResources/";

		public static string NGUIAtlasPath = NGUIPath + "ChangeAtlas/";

		/// <summary>
		/// These atlas and texture folders sit under NGUIAtlasPath, e.g. NGUICardPath is
		/// "NGUIResources/ChangeAtlas/CardTextures/".
		/// </summary>
		public static string NGUICharAtlasPath = NGUIAtlasPath + "Character_Atlas/";
		public static string NGUICardPath = NGUIAtlasPath + "CardTextures/";
		public static string NGUIEquipPickPath = NGUIAtlasPath + "EquipPickTextures/";

		public static string NGUIEventDungeonPath= NGUIAtlasPath + "StageSelectEventTextures/";

		//보스 대사 Atlas Path
		public static string NGUIFinalBossAtlasPath = NGUIAtlasPath + "FinalBoss_Atlas/";

		//스테이지 이름 Path
		public static string NGUIMapNamePath = NGUIAtlasPath + "StageName/" + "StageName{0:D2}_{1:D2}";

		//Clear UI + StageSelUI + InGame + Tutorial
		public static string NGUIItemPath = NGUIPath + "UIItem/";
		/// <summary>
		/// NGUIMainGamePath and NGUIMainGameItemPath below resolve to the same string,
		/// "NGUIResources/UIItem/MainGame/".
		/// </summary>
		public static string NGUIMainGamePath = NGUIItemPath + "MainGame/";

		//StageSelect UI
		public static string NGUIStageSelectItemPath = NGUIItemPath + "StageSelect/";

		//Panel
		public static string NGUIPanelPath = NGUIPath + "UIPanel/";

		//Panel - Public
		public static string NGUIPublicPanelPath = NGUIPanelPath +"Public/";

		//Panel - Lobby
		public static string NGUILobbyPanelPath = NGUIPanelPath + "Lobby/";

		//Panel - InGame
		public static string NGUIInGamePanelPath = NGUIPanelPath + "InGame/";

		/// <summary>
		/// Unlike the other entries here, it has no NGUIPath prefix.
		/// </summary>
		public static string NGUIBlurPath = "BlurTexture";

		//Game
		public static string NGUIMainGameItemPath = NGUIItemPath + "MainGame/"; //Game내부에서 자주 쓰이는 폴더
	}

	public struct ParticlesPath
	{
		//경로
		public static string ParticleRoot = "ParticleResources/";
		/// <summary>
		/// string.Format with "{0}{1}" only joins the two parts, so StatusParticles is
		/// "ParticleResources/Status/". These initializers run once, in declaration order, so the
		/// particle paths below must stay beneath their folders.
		/// </summary>
		public static string StatusParticles = string.Format("{0}{1}", ParticleRoot, "Status/");
		public static string HitParticles = string.Format("{0}{1}", ParticleRoot, "HitParticles/");
		public static string WeaponParticles = string.Format("{0}{1}", ParticleRoot, "WeaponParticles/");
		public static string MainGameParicles = string.Format("{0}{1}", ParticleRoot, "MainGame/");

		//상태
		public static string Status_Electric = string.Format("{0}{1}", StatusParticles, "Status_Electric");

		//피격
		public static string Hit_Electric = string.Format("{0}{1}", HitParticles, "Electric/Hit_Electric");
		/// <summary>
		/// Each hit path names an asset inside an element subfolder, e.g. Hit_Ice is
		/// "ParticleResources/HitParticles/Ice/Hit_Ice"; the weapon paths follow the same form.
		/// </summary>
		public static string Hit_Ice = string.Format("{0}{1}", HitParticles, "Ice/Hit_Ice");
		public static string Hit_Fire = string.Format("{0}{1}", HitParticles, "Fire/Hit_Fire");

		//웨폰
		public static string Weapon_Fire = string.Format("{0}{1}", WeaponParticles, "Fire/Weapon_Fire");
		public static string Weapon_Ice = string.Format("{0}{1}", WeaponParticles, "Ice/Weapon_Ice");
		public static string Weapon_Electric = string.Format("{0}{1}", WeaponParticles, "Electric/Weapon_Electric");
		public static string Weapon_Wind = string.Format("{0}{1}", WeaponParticles, "Wind/Weapon_Wind");
	}

	public struct FontPath
	{
		public static string FontRoot = "Font/";

		/// <summary>
		/// Each font path names an asset directly under "Font/" with no extension, e.g.
		/// "Font/DCHgm5".
		/// </summary>
		public static string FontDCHgm5Font = FontRoot+"DCHgm5";
		public static string FontFGCLTOKUFont = FontRoot + "FGCLTOKU";
		public static string FontFGCMRGYBFont = FontRoot + "FGCMRGYB";
		public static string FontNotosansJPBoldFont = FontRoot + "NotoSansCJKkrBold";
		public static string FontNotosansJpMediumFont = FontRoot + "NotoSansCJKkrMedium";
	}

	public struct TablePath
	{
		public static string Table = "Tables/";
	}
}
