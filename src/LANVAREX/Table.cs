using UnityEngine;
using System.Collections.Generic;
using LANVAREX;

namespace LANVAREX
{
    /// <summary>
    /// NONE is last, so it holds the value 6 and any new type added before it shifts that number.
    /// </summary>
    public enum GachaType
    {
        STUFF_BASE,         // 광물 가챠
        STUFF_SPECIAL,      // 스페셜 광물 가챠
        CARD_BASE,          // 카드 가챠
        CARD_SPECIAL,       // 스페셜 카드 가챠
        CARD_BASE_MULTIPLEPICK, // 카드 가챠 (다중뽑기)
        CARD_SPECIAL_MULTIPLEPICK, // 스페셜 카드 가챠(시간한정)
        NONE
    }

    public enum InventoryType
    {
        /// <summary>
        /// Starts at 1, so the default value 0 matches no member; ALL through NONE follow on as 9
        /// to 14.
        /// </summary>
        MONEY = 1, // 골드
        CASH,
        MANDOO, // 치즈(기력)
        UP_STONE,//강화석
        B_STUFF_TICKET,//돌 가챠권
        S_STUFF_TICKET,//돌 가챠권
        B_CARD_TICKET,//카드 가챠권
        S_CARD_TICKET,//카드 가챠권
        /// <summary>
        /// Members from here on are inventory tabs rather than currencies, yet they share one
        /// numbering with the currencies above.
        /// </summary>
        ALL,    // 무기,방어구,카드 순
        WEAPON, // 무기
        ARMOR,  // 방어구
        CARD, // 카드
        STUFF, // 광석
        NONE
    }

    /// <summary>
    /// MAX equals the number of real slots (3) and can size arrays or bound loops.
    /// </summary>
    public enum EquipitemType
    {
        Weapon,
        Armor,
        Treasure,
        MAX
    }

    public enum InventoryState
    {
        CHARACTER_PANEL,
        EQUIP_PANEL,
        STUFF_PANEL,
        CARD_UPGRADE_PANEL,
        NONE
    }

    /// <summary>
    /// Explicit values leave gaps at 8 and 9, so a value cast from a number in that range is not a
    /// named member.
    /// </summary>
    public enum MarketyType
    {
        Jewel = 1,
        Character = 2,
        ExtentionInventory = 3,
        StageItem = 4,
        Money = 5,
        Mandu = 6,
        UpStone = 7,
        Advertising = 10,
        CharacterPackage = 11,
        /// <summary>
        /// None is set explicitly to 12 rather than being the default 0.
        /// </summary>
        None = 12,
    }

    public enum FriendTapType
    {
        FRIEND_LIST,
        FRIEND_ADD,
        FRIEND_SOCIAL,
        FRIEND_INVITE,
        NONE
    }

    public enum RankingDifficulty
    {
        ALL_NORMAL,
        ALL_HARD,
        FRIEND_NORMAL,
        FRIEND_HARD,
        NONE
    }

    /// <summary>
    /// Member order gives 0 to 5; the numbers in the names are not the values.
    /// </summary>
    public enum JewelNumber
    {
        JEWEL_1,
        JEWEL_6,
        JEWEL_12,
        JEWEL_30,
        JEWEL_60,
        JEWEL_85,
        None
    }

    public enum MarketItemType
    {
        JEWEL,
        MONEY,
        MANDU,
        UPSTONE,
        CHARACTER,
        NONE
    }

    public enum GachaButtonType
    {
        REPICK,
        CLOSE,
        REMAINDER_REPICK,
        NONE
    }

    public enum InventoryItemAction
    {
        Sell,
        LevelUp,
        Create
    }

    public enum StageSelectType // 몬스터 스테이지의 종류는 (몬스터, 보스)
    {
        MONSTER_MAP,
        BOSS_MAP,
        StageSelect_Episode1,
        StageSelect_Episode2,
        StageSelect_Special
    }

    /// <summary>
    /// 스테이지마다 가진 몬스터들 정보
    /// </summary>
    public struct InfinityPoolInfo
    {
        /// <summary>
        /// Reference field: copies of this struct share the same list, and a default instance holds
        /// null.
        /// </summary>
        public List<string> MonsterNameList;
        public string EffectName;
    }
    public struct SkillInfo
    {
        public string Name;
        public float DamageMultiply;
        public bool CameraShake;
        public int UseSP;
        public float CoolTime;
        public string DamageEffect;
        public int CharacterLevel; //캐릭터 레벨에 따른 정보 드러냄 도우미 변수
        public string SkillName;    // 부가 정보 출력 태그명
        public string InfoText;     // 부가 정보 텍스트
        public string SpriteName;   // 스킬 이미지 이름
        public bool isEffectAttack;
    }

    public enum EquipBuyType
    {
        None,
        Death,
        MaxLevelWeapon,
        BuyWeapon,
        StageClear,
        CharacterLevel,
        MAX
    }

    public enum EquippedArmorEffect
    {
        None,
        IncreaseHPTimes,
        IncreaseAttackTimes,
        FiveSeconds_RecoverySP,
        StartRushCount,
        EnemyReceiveDecreaseDamagePercent,
        IncreaseHPandSP,
        BossGiveDamageIncreaseTimes,
        BossReceiveDecreaseDamagePercent,
        AddSprintTime,
        GetMoneyIncrease,
        IncreaseCritical,
        GetScoreIncrease,
        HurdleReceiveDecreaseDamagePercent,
        BarricadeReceiveDecreaseDamagePercent,
        IncreaseSP,
        /// <summary>
        /// MAX is the count of members before it, including None, so it can size arrays indexed by
        /// this enum.
        /// </summary>
        MAX
    }

    //------------------------------------------------------------
    // 격파
    // 무한의 전쟁 전용 바리케이드 정보
    public struct InfinityWarBarricadeInfo
    {
        public int id;
        public int wave;
        public int barricade;
        public int barricadeBarrel;
        public int barricadeBomb;
        public int trap;
    }
    //-------------------------------------------------------
    #region Ranking

    public enum Quest_Type
    {
        /// <summary>
        /// None is 0, so a default or zeroed field reads as a finished quest.
        /// </summary>
        None, // 퀘스트 종료
        MAXCombo, // 맥스 콤보(한번에 처리하는 몹의 숫자)
        MonsterKill, // 한번에 몬스터 격파
        RemainderHP, // 클리어 시 체력 잔량
        AllClear, // 스테이지 완전 클리어,
    }

    public struct TodayQuestInfo
    {
        public int questID;
        public string questText;
        public string questReward;
        public int questRewardType;
        public int questRewardAmount;
        public int questCurrentArchive;
        public int questMaxArchive;
        public string questUnit;
    }

    public struct QuestTxtInfo
    {
        public int questID;
        public string questHanType;
        public string questJpType;
        public string questButtonInfo;
        /// <summary>
        /// Only 0, 1 and 2 carry a meaning here; other values have none.
        /// </summary>
        public int questState; // 0 진행중, 1 목표달성 보상가능, 2 보상수령 완료
    }

    public struct QuestInfo
    {
        public int questID;
        public int questReward;
        public int questAmount;
        public int questAchieveMax;
        public string questText;
        public string questLabelHideCondition;
    }

    public enum QUEST_TEXT_TYPE
    {
        QUEST_CURRENT,          // 진행중
        QUEST_COMPLETE_OBTAINED,// 완료(보상 획득 완료)
        QUEST_WAIT,             // 대기중(진행중이 아닌 대기중인 퀘스트)
        QUEST_COMPLETE,         // 완료(보상 획득 미완료)
        NONE
    }
    #endregion
}
