/*
 * Declares game-wide enums for modes, results, character types, elements, knockback and targeting,
 * plus a four-field element stat struct. Values are implicit unless assigned, so inserting a
 * member shifts every number after it.
 */
using UnityEngine;
using LANVAREX;

namespace LANVAREX {
    public enum GameMode {
        /// <summary>
        /// MAX follows Experience = 4, so it equals 5, the count of real modes.
        /// </summary>
        Normal = 0, Infinity = 1, Guerrilla = 2, Boss = 3, Experience = 4, MAX
    }

    public enum GameResult {
        None = 0, Victory = 1, Fail = 2, EventDungeon = 3, Tutorial = 4
    }

    public enum PlayerCharacterType {
        None = 0,   // 없음
        joun = 1, // 문정
        kuwan = 2, // 구완
        jangbi = 3, // 장비
        lorrovio = 4,  // 조선
        /// <summary>
        /// MAX is 5 here too, one past lorrovio = 4. None = 0 sits below the first real character.
        /// </summary>
        MAX
    }

    public enum TK2DCameraSwitch {
        ON = 0, OFF
    }

    public enum ItemElementsType {
        None,
        Fire,
        Lightning,
        Ice,
        Wind,
        Earth
    }

    public enum WeaponAttributeType {
        ELECTRIC,
        FIRE,
        ICE,
        WIND,
        BRIGHTNESS,
        NONE
    }

    public enum InGameItemType {
        RecoveryHP,
        RecoverySP,
        IncreaseMoney,
        IncreaseScore,
        IncreaseAttack,
    }

    public enum StatusCalcType // 스텟 계산칙 타입
    {
        BASE, // 기본
        EQUIP_PANEL, // 장비 패널 설정
    }

    public enum KnockBackDir {
        KnockBack_Left,
        KnockBack_Right,
        KnockBack_Up,
        KnockBack_RightDiagonal,        // 오른쪽 대각
        KnockBack_LeftDiagonal,         // 왼쪽 대각
        KnockBack_RightDown,
    }

    public enum IceBoltAttackTarget {
        Player,
        Enemy,
        None
    }

    public struct ElementStatInfo {
        public int attack;
        public int health;
        public int mana;
        public int chritical;
    }
}
