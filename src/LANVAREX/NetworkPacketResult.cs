/*
 * Gathers the result and error codes used for network packets as string constants. RET_OK and
 * RET_FAIL give the outcome, and codes with an E_ prefix name specific errors. Being const, each
 * value is compiled into its callers. Two entries are format templates whose {0} slot must be
 * filled to produce a concrete code.
 */
namespace LANVAREX
{
    public struct NetworkPacketResult {
        /// <summary>
        /// Default string equality is ordinal and case-sensitive, so a code compared against these
        /// must match exactly. For example, "ret_ok" does not equal RESULT_SUCCESS.
        /// </summary>
        public const string RESULT_SUCCESS = "RET_OK";
        /// <summary>
        /// RESULT_FAIL is a separate code from the E_ errors and carries no E_ prefix.
        /// </summary>
        public const string RESULT_FAIL = "RET_FAIL";


        public const string ERR_NULL_POST = "E_NULL_POST";
        public const string ERR_PLAY_USER = "E_PLAY_USER";
        public const string ERR_NO_USER = "E_NO_USER";
        /// <summary>
        /// The name splits NICK_NAME, but the code text is "E_NO_NICKNAME", so build comparisons
        /// from the constant, not from its name.
        /// </summary>
        public const string ERR_NO_NICK_NAME = "E_NO_NICKNAME";
        public const string ERR_NO_USER_KEY = "E_NO_USER_KEY";
        public const string ERR_INVALID_SESSION = "E_INVALID_SESSION";
        public const string ERR_NOT_START = "E_NOT_START";
        public const string ERR_END_STAGE = "E_END_STAGE";
        public const string ERR_NOT_STAGE = "E_NOT_STAGE";
        public const string ERR_COIN_LACK = "E_COIN_LACK";
        public const string ERR_CHAR_LEVEL = "E_CHAR_LEVEL";
        public const string ERR_NOT_MSG = "E_NOT_MSG";
        /// <summary>
        /// Template: string.Format(ERR_NO_EQUIP, "WEAPON") yields "E_NO_WEAPON". An unformatted
        /// value keeps the literal "{0}".
        /// </summary>
        public const string ERR_NO_EQUIP = "E_NO_{0}";
        /// <summary>
        /// Same pattern: formatting with "ARMOR" gives "E_USE_ARMOR".
        /// </summary>
        public const string ERR_USE_EQUIP = "E_USE_{0}";
        public const string ERR_NO_ITEM = "E_NO_ITEM";
        public const string ERR_ITEM_LACK = "E_ITEM_LACK";
        public const string ERR_INVEN_CHK = "E_INVEN_CHK";
        public const string ERR_NOT_EQUAL = "E_NOT_EQUAL";
        public const string ERR_MAX_AMOUNT = "E_MAX_AMOUNT";
        public const string ERR_MAX_LEVEL = "E_MAX_LEVEL";
        public const string ERR_UP_STONE_LACK = "E_UP_STONE_LACK";
        public const string ERR_MONEY_LACK = "E_MONEY_LACK";
        public const string ERR_NOT_CHARACTER = "E_NOT_CHARACTER";
        public const string ERR_NOT_CREATE = "E_NOT_CREATE";
        public const string ERR_LEVEL_LACK = "E_LEVEL_LACK";
        public const string ERR_CREATE_MATERIAL = "E_CREATE_MATERIAL";
        public const string ERR_NOT_BOOSTER_CODE = "E_NOT_BOOSTER_CODE";
        public const string ERR_CASH_LACK = "E_CASH_LACK";
        public const string ERR_NOT_PRODUCT = "E_NOT_PRODUCT";
        public const string ERR_HAVE_CHARACTER = "E_HAVE_CHARACTER";
        public const string ERR_MAX_INVEN = "E_MAX_INVEN";
        public const string ERR_END_QUEST = "E_END_QUEST";
        public const string ERR_NOT_QUEST = "E_NOT_QUEST";
        public const string ERR_NO_CARD = "E_NO_CARD";
        public const string ERR_CARD_LACK = "E_CARD_LACK";
        public const string ERR_NO_EVOL = "E_NO_EVOL";
        public const string ERR_MATERIAL_LACK = "E_MATERIAL_LACK";
        public const string ERR_IDX_MATCHING = "E_IDX_MATCHING";
        public const string ERR_NO_SEND_FRIEND = "E_NO_SEND_FRIEND";
        public const string ERR_DAY_FULL = "E_DAY_FULL";
        public const string ERR_FRIEND_HAVE = "E_FRIEND_HAVE";
        public const string ERR_USER_FRIEND_MAX = "E_USER_FRIEND_MAX";
        /// <summary>
        /// This differs from ERR_USER_FRIEND_MAX by one word; the two friend-limit codes are
        /// separate values and must not be interchanged.
        /// </summary>
        public const string ERR_ACCEPT_FRIEND_MAX = "E_ACCEPT_FRIEND_MAX";
        public const string ERR_NO_FRIEND = "E_NO_FRIEND";
        public const string ERR_MAX_MONEY = "E_MAX_MONEY";
        public const string ERR_MAX_STAGE_COIN = "E_MAX_STAGE_COIN";
        public const string ERR_MAX_UP_STONE = "E_MAX_UP_STONE";
        public const string ERR_TB_CONNECTION = "E_TB_CONNECTION";
        public const string ERR_GET_PRIZE = "E_GET_PRIZE";
        public const string ERR_FLAG = "E_FLAG";
        public const string ERR_FACEBOOK_TOKEN = "E_FACEBOOK_TOKEN";
        public const string ERR_SERVER_MAINTENANCE = "E_SERVER_MAINTENANCE";
        public const string ERR_USE_RECOMMEND = "E_USE_RECOMMEND";
        public const string ERR_SIGNATURE = "E_SIGNATURE";
        public const string ERR_BUY_OVER = "E_BUY_OVER";
        public const string ERR_MARKET_RECEIPT = "E_MARKET_RECEIPT";
        public const string ERR_TUTORIAL = "E_TUTORIAL";
        public const string ERR_QUEST_CLEAR_OVER = "E_QUEST_CLEAR_OVER";
        public const string ERR_REWARD_TYPE = "E_REWARD_TYPE";
        public const string ERR_NO_DOWN = "E_NO_DOWN";
        public const string ERR_END_DOWN = "E_END_DOWN";
        public const string ERR_TIME_REMAIN = "E_TIME_REMAIN";
        public const string ERR_NOT_PRIZE = "E_NOT_PRIZE";
        /// <summary>
        /// A code not in this list has no constant to compare against.
        /// </summary>
        public const string ERR_GAME_POINT = "E_GAME_POINT";
    }
}
