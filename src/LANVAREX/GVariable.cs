/*
 * Holds the game's shared string and number constants, grouped into structs that only serve as
 * static holders: command names, asset bundle names, locally saved preference keys, server request
 * field names and server addresses. Entries that contain {0} are templates, so they need a
 * string.Format-style fill with one argument before use. Every entry is static readonly rather
 * than const. That means values are read at run time, cannot appear in switch case labels, and the
 * URL entries can be computed from the environment when their type is first touched.
 */
namespace LANVAREX
{
    /// <summary>
    /// Values here are used as plain text or numbers, so a command string matches another only on
    /// exact text, including case and underscores.
    /// </summary>
    public struct Common
    {
        /// <summary>
        /// The three super-attack command names are distinct strings with no shared template, so
        /// each must be referenced through its own field.
        /// </summary>
        public static readonly string PCSuperAttackCommandString                = "SuperAttack_Start";
        public static readonly string PCStartSuperAttackEffectCommandString     = "Start_SuperAttackEffect";
        public static readonly string PCStopSuperAttackEffectCommandString      = "Stop_SuperAttackEffect";
        
        //[챕터 / 스테이지]
        public static readonly int ChapterDivision  = 100;  //무조건 첫번째 챕터 숫자는 100이어야 된다. Step, 난이도 구분없이 그냥 순수 난이도 숫자이다.
        public static readonly int MaxChapter       = 10;   //챕터가 존재 하는데 총 몇개의 챕터인가
        /// <summary>
        /// MaxChapterHalf and MaxStageHalf stand alone and are not derived from MaxChapter or
        /// MaxStage, so changing one of those leaves these values as they are.
        /// </summary>
        public static readonly int MaxChapterHalf   = 6;
        public static readonly int MaxStage         = 10;   //스테이지가 각 챕터별로 몇개까지 존재하는가
        public static readonly int MaxStageHalf     = 5;
        
        /// <summary>
        /// MaxLevel is a string, not a number. Compared with another string it orders by
        /// characters, so "5" sorts after "40"; convert it with int.Parse before any numeric check.
        /// </summary>
        public static readonly string MaxLevel      = "40"; //장비 최대 강화치
    }
    //[Definition]
    public struct AssetBundleID
    {
        //[SERVER]
        public static readonly string InGameJounWeaponCollectionData    = "InGameJounWeaponCollectionData";
        /// <summary>
        /// Every bundle name in this server group equals its own field name and takes no argument,
        /// so renaming a field does not change which bundle is named.
        /// </summary>
        public static readonly string InGameJangbiWeaponCollectionData  = "InGameJangbiWeaponCollectionData";
        public static readonly string InGameKuwanwooWeaponCollectionData= "InGameKuwanwooWeaponCollectionData";
        public static readonly string InGameLorrovioWeaponCollectionData  = "InGameLorrovioWeaponCollectionData";
        public static readonly string InGamePCnWeapon                   = "InGamePCnWeapon";
        public static readonly string InGameEtcEffect                   = "InGameEtcEffect";
        public static readonly string InGameItemEffect                  = "InGameItemEffect";
        public static readonly string InGamePCEffect                    = "InGamePCEffect";
        public static readonly string InGameSuperAttack                 = "InGameSuperAttack";
        public static readonly string InGameSuperAttackCharge           = "InGameSuperAttackCharge";
        public static readonly string InGamePublicEffect                = "InGamePublicEffect";
        public static readonly string InGameHorseEvent                  = "InGameHorseEvent";
        public static readonly string InGameItem                        = "InGameItem";

        /// ////////////////////////////////////////////////////////////////////////////////////////
        /// 스테이지/////////////////////////////////////////////////////////////////////////////////

        //[STAGE]
        public static readonly string InGameNPCStage            = "InGameNPCStage{0}";
        /// <summary>
        /// With 3 filled in, InGameNPCStage{0} becomes InGameNPCStage3 and InGameBoss{0} becomes
        /// InGameBoss3; used without the fill, the literal braces stay in the name.
        /// </summary>
        public static readonly string InGameBoss                = "InGameBoss{0}";

        //[무한의 미로]
        public static readonly string InfinityBarricade         = "InGameInfinity{0}Barricade";
        /// <summary>
        /// The infinity, common, guerrilla and boss groups share one shape: a prefix, the filled
        /// number, then Barricade, Field, FieldFlow or Monster. The four entries of one group
        /// therefore take the same argument, for example InGameInfinity2Field and
        /// InGameInfinity2Monster.
        /// </summary>
        public static readonly string InfinityField             = "InGameInfinity{0}Field";
        public static readonly string InfinityFieldFlow         = "InGameInfinity{0}FieldFlow";
        public static readonly string InfinityMonster           = "InGameInfinity{0}Monster";

        //[NPC Stage]
        public static readonly string InGameBarricadeStage123   = "InGameBarricadeStage123";
        /// <summary>
        /// These two barricade bundles carry fixed digits in their names and take no argument,
        /// unlike the templated entries around them.
        /// </summary>
        public static readonly string InGameBarricadeStage45    = "InGameBarricadeStage45";
        public static readonly string InGameStageBossField      = "InGameStage{0}BossField";
        /// <summary>
        /// Formatted like the stage templates, so 4 gives InGameAndLobbyStage4BackGround.
        /// </summary>
        public static readonly string InGameAndLobbyStageBackGround = "InGameAndLobbyStage{0}BackGround";
        public static readonly string InGameNPCEffect           = "InGameNPCEffect";
        public static readonly string InGameSuperAttackMonster  = "InGameSuperAttackMonster";
        public static readonly string InGameStageEvent          = "InGameStageEvent";
        public static readonly string InGameEvent               = "InGameEvent";

        //[Common Stage]
        public static readonly string InGameStageBarricade      = "InGameStage{0}Barricade";
        /// <summary>
        /// The same four-suffix pattern applies here: 7 gives InGameStage7Barricade,
        /// InGameStage7Field, InGameStage7FieldFlow and InGameStage7Monster.
        /// </summary>
        public static readonly string InGameStageField          = "InGameStage{0}Field";
        public static readonly string InGameStageFieldFlow      = "InGameStage{0}FieldFlow";
        public static readonly string InGameStageMonster        = "InGameStage{0}Monster";

        //[Guerilla Stage]
        public static readonly string InGameGuerrillaBarricade  = "InGameGuerrilla{0}Barricade";
        /// <summary>
        /// The values spell Guerrilla with a double r, and lookups match on that exact text.
        /// </summary>
        public static readonly string InGameGuerrillaField      = "InGameGuerrilla{0}Field";
        public static readonly string InGameGuerrillaFieldFlow  = "InGameGuerrilla{0}FieldFlow";
        public static readonly string InGameGuerrillaMonster    = "InGameGuerrilla{0}Monster";

        //[Boss Stage]
        public static readonly string InGameBossBarricade       = "InGameBoss{0}Barricade";
        /// <summary>
        /// 2 gives InGameBoss2Barricade and its siblings. These differ from InGameBoss{0} above,
        /// which formats to InGameBoss2 with no suffix.
        /// </summary>
        public static readonly string InGameBossField           = "InGameBoss{0}Field";
        public static readonly string InGameBossFieldFlow       = "InGameBoss{0}FieldFlow";
        public static readonly string InGameBossMonster         = "InGameBoss{0}Monster";

        /// ////////////////////////////////////////////////////////////////////////////////////////
        /// UI 및 기타 ////////////////////////////////////////////////////////////////////////////

        //[InGame]
        public static readonly string InGameEtcResources        = "InGameEtcResources";

        //[Lobby]
        public static readonly string UILobbyCardTextures       = "UILobbyCardTextures";

        //[EventLevel]
        public static readonly string UIEventDungeonTexture     = "UIEventDungeonTexture";

        //[EquipPick]
        public static readonly string UIEquipPickTexture        = "UIEquipPickTexture";

        //[Title & Lobby]
        public static readonly string UILobbyCharacterAtlas     = "UILobbyCharacterAtlas";

        //[BossAppear]
        public static readonly string UIBossAppearAtlas         = "UIBossAppearAtlas_Stage{0}";

        //[UI Prefabs]
        public static readonly string UIPanelResources          = "UIPanelResources";

        //[Particle]
        public static readonly string ParticleInGameResources   = "ParticleInGameResources";
        public static readonly string ParticleLobbyResources    = "ParticleLobbyResources";

        //[Sound]
        public static readonly string SoundResources            = "SoundResources";

        //[Font]
        public static readonly string FontResources             = "FontResources";

        //[Table]
        public static readonly string GameTables                = "GameTables";
    }

    //Key----우리가 저장하는 각 변수 포맷
    public struct TutorialKey
    {
        //튜토리얼 성공 여부를 묻는 포맷
        public static readonly string Act01_TutorialLobbyComplete       = "Act01_TutorialLobbyComplete";
        /// <summary>
        /// Each tutorial key names one saved completion flag. Acts 1 to 3 have a lobby flag and a
        /// game flag. Acts 4 and 5 add equipment steps before their game flag, and act 6 has lobby
        /// and card steps with no game flag.
        /// </summary>
        public static readonly string Act01_TutorialGameComplete        = "Act01_TutorialGameComplete";

        public static readonly string Act02_TutorialLobbyComplete       = "Act02_TutorialLobbyComplete";
        public static readonly string Act02_TutorialGameComplete        = "Act02_TutorialGameComplete";

        public static readonly string Act03_TutorialLobbyComplete       = "Act03_TutorialLobbyComplete";
        public static readonly string Act03_TutorialGameComplete        = "Act03_TutorialGameComplete";

        public static readonly string Act04_TutorialLobbyComplete           = "Act04_TutorialLobbyComplete";
        public static readonly string Act04_TutorialLobbyArmorCreateComplete= "Act04_TutorialLobbyArmorCreateComplete";
        public static readonly string Act04_TutorialLobbyArmorEquipComplete = "Act04_TutorialLobbyArmorEquipComplete";
        public static readonly string Act04_TutorialGameComplete            = "Act04_TutorialGameComplete";

        public static readonly string Act05_TutorialLobbyComplete           = "Act05_TutorialLobbyComplete";
        public static readonly string Act05_TutorialWeaponUpgradeComplete   = "Act05_TutorialWeaponUpgradeComplete";
        public static readonly string Act05_TutorialGameComplete            = "Act05_TutorialGameComplete";

        public static readonly string Act06_TutorialLobbyComplete           = "Act06_TutorialLobbyComplete";
        public static readonly string Act06_TutorialCardGachaComplete       = "Act06_TutorialCardGachaComplete";
        public static readonly string Act06_TutorialCardEquipComplete       = "Act06_TutorialCardEquipComplete";

        public static readonly string Act06_NoticeComplete                  = "Act06_NoticeComplete";

        //현재 진행하고 있는 텍스트의 튜토리얼 번호
        public static readonly string TutorialLatestPlayTextID   = "tutorialLatestPlayTextID";

        //가진 장비를 장착
        public static readonly string tutorialWeapon            = "tutorialWeapon";
        /// <summary>
        /// From here on the stored key values begin in lowercase, unlike the Act keys above; only
        /// the value text is saved and looked up, never the field name.
        /// </summary>
        public static readonly string tutorialArmor             = "tutorialArmor";
        public static readonly string tutorialSkillCard         = "tutorialSkillCard";
		public static readonly string tutorialSkillCardItemID   = "tutorialSkillCardItemID";
		public static readonly string tutorialSkillCardItemIndex= "tutorialSkillCardItemIndex";

        //돈을 준다(튜토리얼을 별도의 경로로 클리어 했을 경우)
        public static readonly string tutorialMoney             = "tutorialMoney";
        public static readonly string tutorialJewel             = "tutorialJewel";
        public static readonly string tutorialUpstone           = "tutorialUpstone";
        public static readonly string tutorialMandu             = "tutorialMandu";

        //초기 변수 세팅이 1번이라도 되있는지 확인하는 포맷
        public static readonly string tutorialOnlyOnceInit      = "tutorialOnlyOnceInit";

        /// <summary>
        /// The field is capitalised but the stored key is tutorialAllClear. UnityAdsController
        /// reads this key as an int and treats only 1 as all-clear, which gates its focus-time
        /// refresh.
        /// </summary>
        public static readonly string TutorialAllClear          = "tutorialAllClear";
    }
    
    public struct NetworkEventUrl
    {
        // The GAME_SERVER_URL setting, when present, takes the place of the written web address.
        static readonly string WebHost                              = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game.example/";

        /// <summary>
        /// WebHost must stay declared above these fields, because static initializers run in
        /// textual order and a field placed above it would see null and get only the bare path. The
        /// addresses are fixed when the struct is first used, so a later change to GAME_SERVER_URL
        /// has no effect.
        /// </summary>
        public static readonly string PromiseUrl                    = WebHost + "client/agreements.tb";

        /// <summary>
        /// The iOS and Android pairs differ only in the os query value, ios or android, on the same
        /// startup and events pages.
        /// </summary>
        public static readonly string IosNoticeUrl                  = WebHost + "client/startup.tb?os=ios";
        public static readonly string IosBannerUrl                  = WebHost + "client/events.tb?os=ios";

        public static readonly string AndroidNoticeUrl              = WebHost + "client/startup.tb?os=android";
        public static readonly string AndroidBannerUrl              = WebHost + "client/events.tb?os=android";

        public static readonly string spaceCreateSupportUrl         = WebHost + "client/365event.tb";
        public static readonly string CustomerUrl                   = WebHost + "client/supports.tb";
        public static readonly string CouponInputUrl                = WebHost + "client/coupon.tb";
        public static readonly string InviteCodeInputUrl            = WebHost + "client/invitation.tb";
    }

    /// <summary>
    /// Reads the same GAME_SERVER_URL variable as NetworkEventUrl, so one setting redirects both
    /// the request base and the web pages, while their fallback hosts differ.
    /// </summary>
    public struct NetworkUrl
    {
        /// <summary>
        /// Base server address; it ends in a slash so request paths can be appended directly.
        /// The GAME_SERVER_URL setting, when present, takes the place of the written address.
        /// </summary>
        public static readonly string IpAddress                     = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game-server01.example/";
    }

    public struct NetworkCDNUrl
    {
        /// <summary>
        /// A relative path ending in a slash, ready to be joined after a base address and before a
        /// file name.
        /// </summary>
        public static readonly string FileUrl                       = "Release/";
    }
    
    /// <summary>
    /// Key names used in request and response data; the string value is what gets sent, so
    /// create_Idx sends create_idx in lowercase.
    /// </summary>
    public struct NetworkDataKey
    {
        public static readonly string tb_token                      = "tb_token";
        public static readonly string user_key                      = "user_key";
        public static readonly string facebook_oauth                = "facebook_oauth";
        public static readonly string user_idx                      = "user_idx";
        public static readonly string nick_name                     = "nick_name";
        public static readonly string session_key                   = "session_key";
        public static readonly string access_token                  = "access_token";
        public static readonly string devices_id                    = "devices_id";
        /// <summary>
        /// index, index2 and indexs are distinct keys that differ only by a suffix, so picking the
        /// wrong field addresses a different value without any error.
        /// </summary>
        public static readonly string index                         = "index";
        public static readonly string char_id                       = "char_id";
        public static readonly string index2                        = "index2";
        public static readonly string indexs                        = "indexs";
        /// <summary>
        /// star1 to star4 are four separate fixed keys, not one indexed template.
        /// </summary>
        public static readonly string star1                         = "star1";
        public static readonly string star2                         = "star2";
        public static readonly string star3                         = "star3";
        public static readonly string star4                         = "star4";
        public static readonly string money                         = "money";
        public static readonly string kill                          = "kill";
        public static readonly string score                         = "score";
        public static readonly string exp                           = "exp";
        public static readonly string flag                          = "flag";
        public static readonly string stage_idx                     = "stage_idx";
        public static readonly string amount                        = "amount";
        public static readonly string create_Idx                    = "create_idx";
        public static readonly string product_code                  = "product_code";
        public static readonly string friend_idx                    = "friend_idx";
        public static readonly string receipt                       = "receipt";
        public static readonly string signature                     = "signature";
        public static readonly string is_sandbox                    = "is_sandbox";
        public static readonly string tb_otp                        = "tb_otp";
        public static readonly string os_type                       = "os_type";
        public static readonly string os_version                    = "os_version";
        public static readonly string version                       = "version";
        public static readonly string coin                          = "coin";
        public static readonly string wave_count                    = "wave_count";
        public static readonly string game_mode                     = "game_mode";
        public static readonly string prize_no                      = "prize_no";
        public static readonly string point                         = "point";
    }

    //Key----우리가 저장하는 각 변수 포맷
    public struct TodayQuestKey
    {
        public static readonly string todayQuestOnlyOnceInit        = "todayQuestOnlyOnceInit";
        /// <summary>
        /// The previous date is stored as three separate year, month and day keys rather than as
        /// one date string.
        /// </summary>
        public static readonly string dayBeforeYear                 = "dayBeforeYear";
        public static readonly string dayBeforeMonth                = "dayBeforeMonth";
        public static readonly string dayBeforeDay                  = "dayBeforeDay";
        public static readonly string todayPlayingQuestID           = "todayPlayingQuestID";
        /// <summary>
        /// The {0} entries are per-slot keys: formatting todayQuestID_{0} with 2 gives
        /// todayQuestID_2. Each slot's text, reward, reward type, reward amount, current progress
        /// and max progress take the same argument.
        /// </summary>
        public static readonly string todayQuestID                  = "todayQuestID_{0}";
        public static readonly string todayQuestText                = "todayQuestText_{0}";
        public static readonly string todayQuestReward              = "todayQuestReward_{0}";
        public static readonly string todayQuestRewardType          = "todayQuestRewardType_{0}";
        public static readonly string todayQuestRewardAmount        = "todayQuestRewardAmount_{0}";
        public static readonly string todayQuestCurrentArchive      = "todayQuestCurrentArchive_{0}";
        public static readonly string todayQuestMaxArchive          = "todayQuestMaxArchive_{0}";
    }
}
