/*
 * Names the server endpoints as string constants, grouped by feature: account and inventory,
 * stages, weapon, armor and card upgrades, market purchases, friends, rankings, free variants, day
 * and boss stages, and a Halloween event. Most constants equal their own names, but a few do not,
 * so pass the constant rather than retyping its name.
 */
namespace LANVAREX{
    //player network key set
    public struct NetworkUrlKey {
        public const string user_chk = "user_chk";
        public const string user_join = "user_join";
        public const string user_login = "user_login";
        public const string user_out = "user_out";
        public const string user_charge_coin = "user_charge_coin";
        public const string user_inven_list = "user_inven_list";
        /// <summary>
        /// This one differs from its name: user_message_get holds "user_msg_get", while
        /// user_message_list keeps the long form "user_message_list".
        /// </summary>
        public const string user_message_get = "user_msg_get";
        public const string user_message_list = "user_message_list";
        public const string user_msg_booster = "user_msg_booster";
        public const string user_inven_sell = "user_inven_sell";
        public const string user_inven_plus = "user_inven_plus";
        public const string user_character_change = "user_character_change";

        /// <summary>
        /// Each stage kind has a start key and an end key: stage_start/stage_end here,
        /// infinity_stage_start/infinity_stage_end next, and later day, boss and minigame pairs.
        /// </summary>
        public const string stage_start = "stage_start";
        public const string stage_end = "stage_end";
        public const string infinity_stage_start = "infinity_stage_start";
        public const string infinity_stage_end = "infinity_stage_end";
        public const string weapon_equip = "weapon_equip";
        public const string weapon_sell = "weapon_sell";
        public const string weapon_levelup = "weapon_levelup";
        public const string weapon_create = "weapon_create";
        public const string armor_equip = "armor_equip";
        public const string armor_sell = "armor_sell";
        public const string armor_levelup = "armor_levelup";
        public const string armor_create = "armor_create";

        public const string card_equip = "card_equip";
        public const string card_sell = "card_sell";
        public const string card_levelup = "card_levelup";
        public const string card_evol = "card_evol";
        
        public const string market_buy_booster = "market_buy_booster";
        public const string market_buy_booster_set = "market_buy_booster_set";
        /// <summary>
        /// These resurrection and restart keys sit beside the booster purchase keys.
        /// free_stage_resurrection further down is a separate endpoint name.
        /// </summary>
        public const string stage_resurrection = "stage_resurrection";
        public const string infinity_stage_restart = "infinity_stage_restart";

        public const string market_buy_service = "market_buy_service";
        public const string quest_prize = "quest_prize";
        public const string user_friend_list = "user_friend_list";
        public const string user_friend_push = "user_friend_push";
        public const string user_friend_search = "user_friend_search";
        public const string user_friend_send = "user_friend_send";
        public const string user_friend_accept = "user_friend_accept";
        public const string user_friend_del = "user_friend_del";
        public const string user_friend_prize = "user_friend_prize";

        public const string infinity_stage_ranking = "infinity_stage_ranking";
        public const string stage_friend_ranking = "stage_friend_ranking";

        // 캐시결제 시스템
        public const string market_buy_money = "market_buy_money";
        public const string market_buy_coin = "market_buy_coin";
        public const string market_buy_upstone = "market_buy_upstone";
        /// <summary>
        /// Per its section comment, market_buy_character belongs to the cash-payment group, apart
        /// from market_buy_booster and market_buy_service above.
        /// </summary>
        public const string market_buy_character = "market_buy_character";

        public const string user_sns_reward = "user_sns_reward";

        // 광석 퓨전
        public const string user_inven_merging = "user_inven_merging";

        // 디바이스 이탈 처리
        public const string user_devices_out = "user_devices_out";

        // 다른 디바이스에 이미 로그인 처리
        public const string user_devices_in = "user_devices_in";

        // 추천/초대 코드
        public const string user_recommend = "user_recommend";

        // 구글/애플 영수증 확인
        public const string market_buy_google = "market_buy_google";
        /// <summary>
        /// Google and Apple receipt checks each have their own key.
        /// </summary>
        public const string market_buy_apple = "market_buy_apple";

        // 튜토리얼
        public const string user_tutorial = "user_tutorial";

        public const string user_day_quest_clear = "user_day_quest_clear";
        
        // 미니게임( 도토리 줍기)
        public const string minigame_start = "minigame_start";
        public const string minigame_end = "minigame_end";

        /// <summary>
        /// The free_ keys are distinct endpoint names from the keys above with matching endings,
        /// for example free_weapon_levelup versus weapon_levelup and free_buy_coin versus
        /// market_buy_coin.
        /// </summary>
        public const string free_stage_resurrection = "free_stage_resurrection";
        public const string free_buy_coin = "free_buy_coin";
        public const string free_weapon_levelup = "free_weapon_levelup";
        public const string free_armor_levelup = "free_armor_levelup";
        public const string free_card_levelup = "free_card_levelup";
        public const string free_buy_booster = "free_buy_booster";
        
        // 낮/밤 보스 스테이지
        public const string stage_day_start = "stage_day_start";
        public const string stage_day_end = "stage_day_end";
        public const string stage_boss_start = "stage_boss_start";
        public const string stage_boss_end = "stage_boss_end";
        
        /// <summary>
        /// Count keys for the day and boss stages, kept separate from their start/end pairs.
        /// </summary>
        public const string stage_day_count = "stage_day_count";
        public const string stage_boss_count = "stage_boss_count";

        // 할로윈 이벤트 - 512
        public const string event_hallow_game = "event_hallow_game";
        /// <summary>
        /// The Halloween event uses three keys: game, info and prize.
        /// </summary>
        public const string event_hallow_info = "event_hallow_info";
        public const string event_hallow_prize = "event_hallow_prize";
    }
}
