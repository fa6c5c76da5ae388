/*
 * Defines row types for game data tables: weapons, armor, skill cards and their texts, materials
 * and upgrade rows, crafting probability, raw stuff, gacha, boss dialog, ending scenes, tutorial
 * steps and market products, plus two product enums. Each struct is a plain value type with public
 * fields and no parsing or checks, so its values are only as valid as whatever writes them.
 * Copying a struct copies its fields, but List fields are references, so copies share the same
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LANVAREX
{
    public struct TableWeapon
    {
        public int id;
        public string name;
        public int health;
        public int mana;
        public int chritical;
        public int damage1;
        public int special_Damage1;
        public int makeLevel;
        public int makeCoin;
        public int sell;
        public int manaStone;
        public int levelUpCoin;
        public int levelUpProbability;
        public int level;
        public string inGameName;
        /// <summary>
        /// Text fields alternate between int ids (text1 to text5) and string ReferenceText values.
        /// Only ReferenceText1 and ReferenceText3 exist, so text2, text4 and text5 have no
        /// reference string.
        /// </summary>
        public int text1;
        public string ReferenceText1;
        public int text2;
        public int text3;
        public string ReferenceText3;
        public int text4;
        public int text5;
        public int type;
        public string iconName;
        public string grade;
        public int charterType;
        public int gradeStar;
    }

    public enum MarketProductType
    {
        /// <summary>
        /// None is 0, so a default MarketProductType is None. Each later member counts up by one:
        /// product_001 is 1, character001 is 12, service_001 is 15 and up_stone_004 is 34.
        /// Inserting a member shifts every number after it.
        /// </summary>
        None,

        product_001,
        product_002,
        product_003,
        product_004,
        product_005,
        product_006,
        product_007,
        product_008,
        product_009,
        product_010,
        product_011,

        character001,
        character002,
        character003,

        service_001,

        /// <summary>
        /// These StageItem members do not share values with ThumBoosterType's: here StageItem001 is
        /// 16, there it is 0.
        /// </summary>
        StageItem001,
        StageItem002,
        StageItem003,
        StageItem004,
        StageItem005,
        StageItem006,
        StageItem007,

        money_001,
        money_002,
        money_003,
        money_004,

        stage_coin_001,
        stage_coin_002,
        stage_coin_003,
        stage_coin_004,

        up_stone_001,
        up_stone_002,
        up_stone_003,
        up_stone_004,
    }

    public struct TableWeaponTxt
    {
        public int id;
        public string nameText;
        public string hanText;
    }

    public struct TableWeaponMaterial
    {
        public int id;
        public int weaponKey;
        public int meterial;
        public int materialValue;
    }

    public struct TableEquipProbability
    {
        public int id;
        public int minProbability;
        public int maxProbability;
        public int weapon;
        public int makingProbability;
    }

    public struct TableArmor
    {
        public int id;
        public string name;
        public int health;
        public int mana;
        public int damage1;
        /// <summary>
        /// armour_Value is the only float stat in TableArmor; the other stats are ints.
        /// </summary>
        public float armour_Value;
        public int makeLevel;
        public int makeCoin;
        public int sell;
        public int manaStone;
        public int levelUpCoin;
        public int levelUpProbability;
        public int level;
        public string inGameName;
        public int text1;
        /// <summary>
        /// text1 and text6 each have two reference strings (_1 and _2), text2 to text4 have one
        /// each, and text5 has none.
        /// </summary>
        public string referenceText1_1;
        public string referenceText1_2;
        public int text2;
        public string referenceText2;
        public int text3;
        public string referenceText3;
        public int text4;
        public string referenceText4;
        public int text5;
        public int text6;
        public string referenceText6_1;
        public string referenceText6_2;
        public int type;
        /// <summary>
        /// status_Type is a string here but an int in TableSkillCard, so the two cannot be compared
        /// directly.
        /// </summary>
        public string status_Type;
        public string iconName;
        public string grade;
        public int gradeStar;
    }

    public struct TableArmorTxt
    {
        public int id;
        public string nameText;
        public string hanText;
    }

    public struct TableArmorMaterial
    {
        public int id;
        public int weaponKey;
        public int meterial;
        public int materialValue;
    }

    public struct TableSkillCard
    {
        public int id;
        public string name;
        public int health;
        public int mana;
        public int damage1;
        public int critical;
        public float tresure_Value1;
        public float tresure_Value2;
        public float max_Tresure_Value;
        public int use_SP;
        public float coolTime;
        public int sell;
        public int manaStone;
        public int levelUpCoin;
        public int levelUpProbability;
        public int level;
        public string inGameName;
        public int text1;
        public string referenceText1;
        public int text2;
        public string referenceText2;
        public int text3;
        public string referenceText3;
        public int type;
        public int status_Type;
        public string iconName;
        public string grade;
        public int gradeStar;
        public bool cutin;
        public bool gamePlaying;
        public string effectName;
        public string ItemGrade;
        public string replaceName;
    }

    public struct TableSkillCardTxt
    {
        public int id;
        public string nameText;
        public string hanText;
    }

    public struct TableSkillCardUpgrade
    {
        /// <summary>
        /// Every field is a string, including IDs and amounts, so numeric use needs parsing. For
        /// example, int.Parse(needMoney) throws FormatException on non-numeric text.
        /// </summary>
        public string beforeID;
        public string afterID;
        public string needMoney;
        public string stuffID;
        public string stuffValue;
        public string preUpgradeCardName;
        public string afterUpgradeCardName;
    }

    public struct TableStuff //돌,동광석,철광석 등 아이템 재료표
    {
        public int id;
        public string type; // 아이템 종류
        public string typeName; // 아이템 종류 명칭
        public string value; // 사용 가치 퍼센트
        public string iconName; // 아이템 아이콘
        public string text1; // 아이템 설명
        public string text2; // 미사용
        /// <summary>
        /// sell is a string here, unlike the int sell in TableWeapon, TableArmor and
        /// TableSkillCard.
        /// </summary>
        public string sell; // 아이템의 코인 가치
        public int grade; // 아이템 구분 ( 일반 , 마법 , 희귀 , 전설 , 신화 )
        public string itemGrade;
    }

    public struct TableStuffTxt
    {
        public int id;
        public string nameText;
        public string hanText;
    }

    public struct TableGacha
    {
        public string boosterCode;
        public int boosterType;
        public int price;
        public int money;
        /// <summary>
        /// The dates are raw strings. This struct fixes no format, so comparing them needs parsing
        /// first.
        /// </summary>
        public string startDate;
        public string endDate;
    }

    public struct TableBossDialog
    {
        public int id;
        public int player;
        public int playing;
        public string japanText;
        public string hanText;
        public BossDialogPlayingState playingState;
        public string stage;
        public string imageName;
    }

    public struct TableEndingSceneInfo
    {
        public int id;
        public string jpText;
        public string krText;
        /// <summary>
        /// Five separate lists. The struct does not check that their counts match, and
        /// default(TableEndingSceneInfo) leaves all of them null.
        /// </summary>
        public List<Vector3> imagePosList;
        public List<string> imageNameList;
        public List<string> effectTargetList;
        public List<string> effectList;
        public List<float> effectDurationList;
        public float waitTimePreNextAction;
        public string endingType;
    }

    public struct TableTutorial
    {
        public int ID;
        public string TutorialTextID;
        public int TutorialActionNumber;
        public bool isTutorialPanelActivate;
        public bool isTutorialBlackTexture;
        /// <summary>
        /// Both lists are null in a default TableTutorial, and they are shared, not cloned, when
        /// the struct is copied.
        /// </summary>
        public List<string> inGameTextureName;
        public List<string> inGameTextureLabelInfo;
        public string savePoint;
    }

    public struct TableMarket
    {
        public string product_code;
        public int product_type;
        public string product_name;
        public string product_icon;
        public int yen;                 // 총 금액
        public int noSaleYen;           // 할인 금액
        public int cash;                // 골드 지급양
        public int money;
        public int up_stone;
        public int amount;              // 수량
        public string bonus;
    }

    public enum ThumBoosterType
    {
        /// <summary>
        /// Only six items, StageItem001 to StageItem006, valued 0 to 5. MarketProductType also has
        /// StageItem007.
        /// </summary>
        StageItem001,
        StageItem002,
        StageItem003,
        StageItem004,
        StageItem005,
        StageItem006
    }
}
