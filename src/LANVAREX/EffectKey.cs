/*
 * Collects effect names as string constants in one struct, so callers refer to an effect by its
 * constant instead of repeating the literal text. Const members are implicitly static and are
 * compiled into every caller, so changing a value needs a rebuild of the code that uses it. Two
 * entries are format templates with a {0} slot that callers fill before use. The rest are used as
 * written.
 */
namespace LANVAREX{
    // Effect 의 이름을 상수로 선언
    public struct EffectKey {
        // SuperAttack
        public const string SUPER_ATTACK_SHADOW = "PC_DarkBackground";
        /// <summary>
        /// The text is not built from the constant name. SUPER_ATTACK_CHARGE holds "PC_SuperAttack"
        /// while SUPER_ATTACK_ATTACK holds "SuperAttack", so the two differ only by the prefix and
        /// must not be swapped.
        /// </summary>
        public const string SUPER_ATTACK_CHARGE = "PC_SuperAttack"; // 차지 공격
        public const string SUPER_ATTACK_ATTACK = "SuperAttack"; // 필살기

        // Item
        public const string ITEM_SCORE_EFFECT = "ScoreEffect"; // 점수2배 아이템
        public const string ITEM_GOLD_EFFECT = "GoldEffect"; // 골드 2배 아이템
        public const string ITEM_REDAURA_EFFECT = "Red_Aura"; // 공격력 증상 아이템
        public const string ITEM_RECOVERYHP_EFFECT = "HPEffect"; // HP 회복 아이템
        public const string ITEM_RECOVERYSP_EFFECT = "SPEffect"; // SP 회복 아이템

        // PC
        public const string PC_KUWANWOO_CHARGE_ATTACK = "PC_KuwanwooChargeAttack"; // 구완우 차지공격
        public const string PC_CHARGE = "PC_Charge"; // 차지공격
        public const string PC_CHARGE_GAGE_FULL = "PC_ChargeFull"; // 차지 공격이 풀채임되었을 시 발생하는 이펙트
        public const string PC_CHARGE_ATTACK = "PC_ChargeAttack"; // 차지 공격 시 나오는 이펙트
        /// <summary>
        /// The stored text does not match the constant's name, so search for uses by the constant,
        /// not by the string.
        /// </summary>
        public const string PC_HITEFFECT = "PC_ATTACTEFFECT"; // 공격시 히트이펙트
        /// <summary>
        /// Composite format template: string.Format(PC_SKILLEFFECTATTACK, "Skill1") gives
        /// "Skill1_EffectAttack". Used unformatted, the literal "{0}" stays in the name.
        /// </summary>
        public const string PC_SKILLEFFECTATTACK = "{0}_EffectAttack"; // 스킬 이펙트 등장시 발동하는 공격
        /// <summary>
        /// Also a template, with the slot at the end: formatting with 2 gives
        /// "Skill2_EffectAttack_Wind2".
        /// </summary>
        public const string PC_KUWANWOO_SKILL02_EFFECT = "Skill2_EffectAttack_Wind{0}"; // 스킬 이펙트 등장시 발동하는 공격

        // NPC
        public const string NPC_NINJA_ACTIVE = "Ninja_ActiveEffect"; // 닌자 출현시 red 반투명 exclaimation mark

        // BOSS
        public const string BOSS_DTANK_FIRE_BALL = "DTank_FireBall";
        public const string BOSS_HWAUNG_MISSILE = "Hwaung_MesileAttack";
        public const string BOSS_HWAUNG_SHIELD = "Hwaung_Shield";
        public const string BOSS_ZHURONG_ARROW = "Zhurong_Arrow";
        public const string BOSS_ZHURONG_POISON_ARROW = "Zhurong_PoisonArrow";
        public const string BOSS_ZHURONG_CHARGE_ARROW = "Zhurong_ChargeArrow";
        public const string BOSS_ZHURONG_BROKEN = "Zhurong_Broken";
        /// <summary>
        /// Unlike most boss entries, these three axe values have no boss prefix in their text, so
        /// the constant name is the only place the boss is recorded.
        /// </summary>
        public const string BOSS_MAENGHOEK_RIGHT_AXE = "RightAxe";
        public const string BOSS_MAENGHOEK_LEFT_AXE = "LeftAxe";
        public const string BOSS_MAENGHOEK_SPECIAL_AXE = "SpecialAxe";
        public const string BOSS_JANGGACK_ICE_ROTATE_BALL = "Janggack_ICeRotateBall";
        public const string BOSS_JANGGACK_ICICLE = "Janggack_ICicle";
        public const string BOSS_JANGGACK_ICE_BEAM = "Janggack_ICeBeam";
        public const string BOSS_PYTHON_FIRE_WALL = "Python_FireWall";
        public const string BOSS_PYTHON_LIGHTNING = "Python_Lightning";
        public const string BOSS_PYTHON_LIGHTNING_LEFT = "Python_LightningLeft";
        public const string BOSS_PYTHON_LIGHTNING_RIGHT = "Python_LightningRight";
        public const string BOSS_PYTHON_EGG = "Python_Egg";
        public const string BOSS_PYTHON_THUNDER = "Python_Thunder";
        public const string BOSS_YUPO_BREAST_FIRE = "YuPo_BreastFire";
        public const string BOSS_YUPO_ENERGY_BALL = "YuPo_EnergyBall";
        public const string BOSS_YUPO_THROW_ENERGY_BALL = "YuPo_ThrowEnergyBall";
        public const string BOSS_YUPO_EXPLOSION = "YuPo_Explosion";
        public const string BOSS_DONGTAK_MESILE = "DongTak_Mesile";
        public const string BOSS_DONGTAK_BITBALL_MESILE = "DongTak_BitBallMesile";
        public const string BOSS_DONGTAKMK_BITBALL_MESILE = "DongTakMK_BitBallMesile";
        public const string BOSS_DONGTAKMK_LAZER = "DongTakMK_Lazer";
        public const string BOSS_DONGTAKMK_FINDERDUST = "DongTakMK_FinderDust";
        public const string BOSS_DONGTAKMK_FINDER = "DongTakMK_Finder";
        public const string BOSS_DONGTAKMK_BIT_BALL = "DongTakMK_BitBall";
        public const string BOSS_DONGTAKMK_ROCKET_FIST = "DongTakMK_RocketFist";
        public const string BOSS_MANDUKING_SHADOW = "ManduKing_Shadow";
        /// <summary>
        /// The value is just "Mandu", with no boss prefix, so searching the text for ManduKing will
        /// not find it.
        /// </summary>
        public const string BOSS_MANDUKING_SUMMON = "Mandu";

        public const string SNOW_BALL_DESTROY = "SnowBall_Destroy";

        // Horse
        public const string HORSE_SPEED_LINE = "HorseSpeedLine";
        public const string HORSE_RADIATION = "HorseRadioation";
        public const string HORSE_BARRIER = "HorseBarrier";
        public const string HORSE_RING = "HorseRing";
        /// <summary>
        /// HORSE is the bare "Horse" prefix that starts the text of the four horse values above.
        /// </summary>
        public const string HORSE = "Horse";

        // Public
        public const string PUBLIC_POISON = "Public_Poison";
        public const string PUBLIC_WIND_FAIRY = "Public_WindFairy";
        public const string PUBLIC_BARRIER = "Public_Barrier";
        public const string PUBLIC_BARRIER_CIRCLE = "Public_BarrierCircle";
        public const string PUBLIC_COUNT = "Public_Count";
        public const string PUBLIC_CHRITICAL = "Public_CutChritical";
        public const string PUBLIC_LOCK_IN = "Public_LockIn";
        public const string PUBLIC_LOCK_ON = "Public_LockOn";
        public const string PUBLIC_LOCK_ON_BREAK = "Public_LockOnBreak";
        public const string PUBLIC_LOCK_OUT = "Public_LockOut";
        /// <summary>
        /// The text is "Public_NewExplosion", so the constant name and the string differ by one
        /// word.
        /// </summary>
        public const string PUBLIC_EXPLOSION = "Public_NewExplosion";
        public const string PUBLIC_PUNCH = "Public_Punch";
        public const string PUBLIC_JUMP = "Public_Jump";
        public const string PUBLIC_CUT = "Public_Cut";
        /// <summary>
        /// This is a different string from BOSS_PYTHON_FIRE_WALL ("Python_FireWall"), so the two
        /// fire walls are separate effect names.
        /// </summary>
        public const string PUBLIC_FIRE_WALL = "Public_FireWall";
        public const string PUBLIC_HP_RECOVERY = "Public_HPRecovery";
    }
}
