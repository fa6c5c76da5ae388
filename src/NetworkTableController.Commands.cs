/*
 * Parses server replies. Each nested Command subclass overrides Excute for one endpoint and checks
 * recvResult.ret_code against RET_OK; if it matches, it deserializes recvResult.data with
 * XJsonHelper into that endpoint's response type and copies the parts into the shared
 * NetworkTableData and NetworkTableHelper singletons or into CustomPlayerPrefs. A null
 * deserialization result is logged and nothing is written, except in user_login_command and
 * market_buy_money_command, which retry with a second response type. Every override ends by
 * returning base.Excute(recvResult, callBack), so the base Command also sees non-OK and unparsed
 * replies. user_login_command stores the user_idx and session_key that the request builders in the
 * other part of NetworkTableController send with later calls.
 */
using System;
using System.Collections.Generic;

public partial class NetworkTableController
{
    /// <summary>
    /// Handles the user_chk reply. On RET_OK it stores the whole CUserAccountChk response in
    /// NetworkTableData.user_chk, replacing whatever that field held before; nothing is routed
    /// through NetworkTableHelper.
    /// </summary>
    public class user_chk_command : Command
    {
        /// <summary>
        /// Parameterless overload that adds no behaviour and returns the base result unchanged.
        /// </summary>
        public override bool Excute()
        {
            return base.Excute();
        }

        /// <summary>
        /// recvResult is dereferenced for ret_code straight away, so this overload must be given a
        /// non-null result. A non-OK code skips parsing entirely and goes straight to the base call
        /// with the same arguments.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_chk command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserAccountChk resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserAccountChk>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.user_chk = resData;
                }
                else
                {
                    // The stored user_chk value is left as it was when parsing fails; only the
                    // error is logged.
                    UnityEngine.Debug.LogError("user_chk data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles the user_join reply by storing the CUserJoin response in NetworkTableData.user_join.
    /// </summary>
    public class user_join_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_join command In");

            // The null test runs before ret_code is read, because && short-circuits, so a null
            // recvResult skips storing instead of throwing; the null result is still handed on to
            // base.Excute below.
            if (recvResult != null && recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CuserJoin resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CuserJoin>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.user_join = resData;
                }
                else
                {
                    UnityEngine.Debug.LogError("user_join data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles the user_login reply, the widest refresh in this part. It refills quests,
    /// characters, inventory, user info, stages, messages, attendance, CDN URL and event timers
    /// through NetworkTableHelper, rebuilds the local tutorial inventory, records stage stars in
    /// DataManager, and finally writes the login identity to CustomPlayerPrefs. If CUserLogin does
    /// not parse, the same data is parsed as CUserLoginPromotionNull and the same steps run, apart
    /// from the SetVPrecaPromotion call.
    /// </summary>
    public class user_login_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_login_command In");

            // On a non-OK code nothing is written here at all, not even the prefs, so earlier
            // login values stay in place.
            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserLogin resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserLogin>(recvResult.data);
                if (resData != null)
                {
                    // These setters run before the tutorial block and the prefs writes further
                    // down, which read the character in use and the first user_info entry back
                    // from the shared tables.
                    UnitySingleton<NetworkTableHelper>.instance.SetTodayQuest(resData.day_quest);

                    UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);

                    UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListReSize(resData.user_inven_list);

					UnitySingleton<NetworkTableHelper>.instance.SetUserInfoReSize(resData.user_info);

                    UnitySingleton<NetworkTableHelper>.instance.SetStageListReSize(resData.stage_list);

					UnitySingleton<NetworkTableHelper>.instance.SetNewMessage(resData.new_msg);
					// reward_list feeds attendance; day_count and day_prize follow as separate
					// values.
					UnitySingleton<NetworkTableHelper>.instance.SetAttendanceReSize(resData.reward_list);
					UnitySingleton<NetworkTableHelper>.instance.SetDayCount(resData.day_count);
					UnitySingleton<NetworkTableHelper>.instance.SetDayPrize(resData.day_prize);
					// The reply must contain a cdn_url object: down_url is read without a check. A
					// null cdn_url throws NullReferenceException here, so the later setters, the
					// prefs writes and the base call are all skipped.
					UnitySingleton<NetworkTableHelper>.instance.SetCDNUrl(resData.cdn_url.down_url);
					UnitySingleton<NetworkTableHelper>.instance.SetVPrecaPromotion(resData.promotion);

                    // Free-content, day-dungeon and character-booster state. The free_* handlers
                    // below later refresh only the free-content time.
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                    UnitySingleton<NetworkTableHelper>.instance.SetDayDungeon(resData.day_dungeon);
					UnitySingleton<NetworkTableHelper>.instance.SetCharacterBooster(resData.character_booster);

                    // The tutorial block runs only while the TutorialAllClear pref is 0. It builds
                    // inventory entries from local tutorial flags and save points, and passes them
                    // to SetUserTutorialInvenListReSize even when no flag is set and the array is
                    // empty.
                    if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                    {
                        List<NetworkPacketProtocol.CUserInvenList> listUserInvenList = new List<NetworkPacketProtocol.CUserInvenList>();
                        listUserInvenList.Clear();

                        // Weapon entry, with a fixed item id and flag "1". Its inven_idx comes
                        // from GetUseCharacter, which runs after this reply's characters went to
                        // SetUserCharacterListReSize. The level is "2" once the Act05
                        // weapon-upgrade save point is set, otherwise "1".
                        if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialWeapon))
                        {
                            NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                            tempUserInven.amount = "1";
                            tempUserInven.flag = "1";
                            tempUserInven.item_id = "4010001";
                            tempUserInven.max_amount = "1";
                            tempUserInven.inven_type = "10";
                            tempUserInven.inven_idx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().weapon_idx;
                            if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete))
                            {
                                tempUserInven.level = "2";
                            }
                            else
                            {
                                tempUserInven.level = "1";
                            }
                            listUserInvenList.Add(tempUserInven);
                        }
                        // Armor entry, always level "1". Its flag is "1" only after the Act04
                        // lobby armor-equip save point is set, otherwise "0". Its inven_idx comes
                        // from the character in use.
                        if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialArmor))
                        {
                            NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                            tempUserInven.amount = "1";
                            tempUserInven.item_id = "5000001";
                            tempUserInven.max_amount = "1";
                            tempUserInven.level = "1";
                            tempUserInven.inven_type = "11";
                            tempUserInven.inven_idx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().armor_idx;

                            if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete))
                            {
                                tempUserInven.flag = "1";
                            }
                            else
                            {
                                tempUserInven.flag = "0";
                            }
                            listUserInvenList.Add(tempUserInven);
                        }
                        // The skill card needs both the tutorialSkillCard pref and the Act06
                        // card-gacha save point. Its item id is the one market_buy_booster_command
                        // saved under tutorialSkillCardItemID. No inven_idx or flag is set on this
                        // entry.
                        if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialSkillCard) && UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete))
                        {
                            NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                            tempUserInven.amount = "1";
                            tempUserInven.item_id = CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialSkillCardItemID);
                            tempUserInven.max_amount = "1";
                            tempUserInven.level = "1";
                            tempUserInven.inven_type = "12";
                            listUserInvenList.Add(tempUserInven);
                        }

                        UnitySingleton<NetworkTableHelper>.instance.SetUserTutorialInvenListReSize(listUserInvenList.ToArray());
                    }
                    
					// A positive count sets the MsgNew pref. Zero leaves an earlier true value in
					// place, because nothing here ever clears it.
					int msgCount = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetNewMessage());
					if (msgCount > 0)
					{
						CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, true);
					}

                    // End quests are passed on only when the array has entries, so an empty or
                    // missing list leaves whatever SetEndQuestReSize stored before.
                    if (resData.user_end_quest != null && resData.user_end_quest.Length > 0)
                    {
                        UnitySingleton<NetworkTableHelper>.instance.SetEndQuestReSize(resData.user_end_quest);
                    }

                    if (resData.stage_list != null && resData.stage_list.Length > 0)
                    {
                        var count = resData.stage_list.Length;
                        for (var i = 0; i < count; i++)
                        {
                            if(resData.stage_list[i] != null)
                            {
                                // Each stage becomes a five-slot bool array. Slot 0 is always
                                // true, and the slot named by the star value is also set. For
                                // example, star "3" gives {true,false,false,true,false}, and star
                                // "0" gives just slot 0. A star value below 0 or above 4 throws
                                // IndexOutOfRangeException. Null stage entries are skipped.
                                var star = new bool[5] { true, false, false, false, false };
                                int starIndex = Convert.ToInt32(resData.stage_list[i].star);
                                star[starIndex] = true;
                                UnitySingleton<DataManager>.instance.StageClearStarAdd(
                                	resData.stage_list[i].stage_idx,
                                   	star);
                            }
                        }
                    }

                    // Persists session_key, user_key and user_idx from the first entry of the
                    // shared user_info table. Almost every request builder sends user_idx and
                    // session_key from these prefs, so they need a handled login first. An empty
                    // user_info table throws here.
                    CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.session_key, Singleton<NetworkTableData>.instance.user_info[0].session_key);
                    CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.user_key, Singleton<NetworkTableData>.instance.user_info[0].user_key);
                    CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.user_idx, Singleton<NetworkTableData>.instance.user_info[0].user_idx);

					// The tb_token from the same first user_info entry is kept alongside the keys.
					CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.tb_token, Singleton<NetworkTableData>.instance.user_info[0].tb_token);

					// The nickname is stored as Base64 of its UTF-8 bytes, so "abc" is saved as
					// "YWJj"; the string.Format call leaves the value unchanged. A null nick_name
					// throws ArgumentNullException from GetBytes.
					string tempNickName = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Singleton<NetworkTableData>.instance.user_info[0].nick_name));
					CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.nick_name, string.Format("{0}", tempNickName));
                }
                else
                {
                    UnityEngine.Debug.LogError("user_login_command data is null");

                    // Fallback: the same JSON is parsed as CUserLoginPromotionNull. This branch
                    // logs through LogError whether or not the second parse succeeds.
                    NetworkPacketProtocol.CUserLoginPromotionNull resDataSecond = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserLoginPromotionNull>(recvResult.data);
                    if (resDataSecond != null)
                    {
                        UnityEngine.Debug.LogError("user_login_command resDataSecond is not null");

                        // From here the fallback repeats the primary branch step by step without
                        // SetVPrecaPromotion, including the tutorial rebuild, the star arrays and
                        // the prefs writes. An edit to one branch has a twin in the other.
                        UnitySingleton<NetworkTableHelper>.instance.SetTodayQuest(resDataSecond.day_quest);

                        UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resDataSecond.user_char_list);

                        UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListReSize(resDataSecond.user_inven_list);
                        UnitySingleton<NetworkTableHelper>.instance.SetUserInfoReSize(resDataSecond.user_info);

                        UnitySingleton<NetworkTableHelper>.instance.SetStageListReSize(resDataSecond.stage_list);

                        UnitySingleton<NetworkTableHelper>.instance.SetNewMessage(resDataSecond.new_msg);
                        UnitySingleton<NetworkTableHelper>.instance.SetAttendanceReSize(resDataSecond.reward_list);
                        UnitySingleton<NetworkTableHelper>.instance.SetDayCount(resDataSecond.day_count);
                        UnitySingleton<NetworkTableHelper>.instance.SetDayPrize(resDataSecond.day_prize);
                        // As in the primary branch, a missing cdn_url throws here.
                        UnitySingleton<NetworkTableHelper>.instance.SetCDNUrl(resDataSecond.cdn_url.down_url);

                        UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resDataSecond.free_contents_time);
                        UnitySingleton<NetworkTableHelper>.instance.SetDayDungeon(resDataSecond.day_dungeon);
                        UnitySingleton<NetworkTableHelper>.instance.SetCharacterBooster(resDataSecond.character_booster);

                        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                        {
                            List<NetworkPacketProtocol.CUserInvenList> listUserInvenList = new List<NetworkPacketProtocol.CUserInvenList>();
                            listUserInvenList.Clear();

                            if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialWeapon))
                            {
                                NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                                tempUserInven.amount = "1";
                                tempUserInven.flag = "1";
                                tempUserInven.item_id = "4010001";
                                tempUserInven.max_amount = "1";
                                tempUserInven.inven_type = "10";
                                tempUserInven.inven_idx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().weapon_idx;
                                if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act05_TutorialWeaponUpgradeComplete))
                                {
                                    tempUserInven.level = "2";
                                }
                                else
                                {
                                    tempUserInven.level = "1";
                                }
                                listUserInvenList.Add(tempUserInven);
                            }
                            if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialArmor))
                            {
                                NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                                tempUserInven.amount = "1";
                                tempUserInven.item_id = "5000001";
                                tempUserInven.max_amount = "1";
                                tempUserInven.level = "1";
                                tempUserInven.inven_type = "11";
                                tempUserInven.inven_idx = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().armor_idx;
                                if (UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act04_TutorialLobbyArmorEquipComplete))
                                {
                                    tempUserInven.flag = "1";
                                }
                                else
                                {
                                    tempUserInven.flag = "0";
                                }
                                listUserInvenList.Add(tempUserInven);
                            }
                            if (CustomPlayerPrefs.GetBoolData(LANVAREX.TutorialKey.tutorialSkillCard) && UnitySingleton<TutorialSavePointController>.instance.GetSavePointBool(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete))
                            {
                                NetworkPacketProtocol.CUserInvenList tempUserInven = new NetworkPacketProtocol.CUserInvenList();
                                tempUserInven.amount = "1";
                                tempUserInven.item_id = CustomPlayerPrefs.GetStringData(LANVAREX.TutorialKey.tutorialSkillCardItemID);
                                tempUserInven.max_amount = "1";
                                tempUserInven.level = "1";
                                tempUserInven.inven_type = "12";
                                listUserInvenList.Add(tempUserInven);
                            }

                            UnitySingleton<NetworkTableHelper>.instance.SetUserTutorialInvenListReSize(listUserInvenList.ToArray());
                        }

                        int msgCount = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetNewMessage());
                        if (msgCount > 0)
                        {
                            CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, true);
                        }

                        if (resDataSecond.user_end_quest != null && resDataSecond.user_end_quest.Length > 0)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetEndQuestReSize(resDataSecond.user_end_quest);
                        }

                        if (resDataSecond.stage_list != null && resDataSecond.stage_list.Length > 0)
                        {
                            var count = resDataSecond.stage_list.Length;
                            for (var i = 0; i < count; i++)
                            {
                                if (resDataSecond.stage_list[i] != null)
                                {
                                    // Same five-slot star encoding as the primary branch: slot 0
                                    // plus the slot at the star value.
                                    var star = new bool[5] { true, false, false, false, false };
                                    int starIndex = Convert.ToInt32(resDataSecond.stage_list[i].star);
                                    star[starIndex] = true;
                                    UnitySingleton<DataManager>.instance.StageClearStarAdd(
                                        resDataSecond.stage_list[i].stage_idx,
                                        star);
                                }
                            }
                        }

                        CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.session_key, Singleton<NetworkTableData>.instance.user_info[0].session_key);
                        CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.user_key, Singleton<NetworkTableData>.instance.user_info[0].user_key);
                        CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.user_idx, Singleton<NetworkTableData>.instance.user_info[0].user_idx);

                        CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.tb_token, Singleton<NetworkTableData>.instance.user_info[0].tb_token);

                        // Same Base64-of-UTF-8 encoding of the nickname as the primary branch.
                        string tempNickName = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Singleton<NetworkTableData>.instance.user_info[0].nick_name));
                        CustomPlayerPrefs.SetStringData(LANVAREX.NetworkDataKey.nick_name, string.Format("{0}", tempNickName));
                    }
                    else
                    {
                        // When neither response type parses, nothing is stored and the base call
                        // still runs.
                        UnityEngine.Debug.LogError("user_login_command resDataSecond is null");
                    }
                }
            }
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles the user_out reply without reading it; only the base Excute runs.
    /// </summary>
    public class user_out_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_charge_coin. On RET_OK it refreshes resources, pending friend requests, the
    /// new-message count, the free-content time, the boss-dungeon time and the jewel discount from
    /// one CUserChargeCoin reply.
    /// </summary>
    public class user_charge_coin_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_charge_coin_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserChargeCoin resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserChargeCoin>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetFriendRequest(resData.friend_request);
                    UnitySingleton<NetworkTableHelper>.instance.SetNewMessage(resData.new_msg);

                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                    UnitySingleton<NetworkTableHelper>.instance.SetBossDungeonTime(resData.boss_dungeon_time);
                    UnitySingleton<NetworkTableHelper>.instance.SetJewelDiscount(resData.JewelDiscount);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_charge_coin_command data is null");
                }
            }
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles stage_start by handing the whole CStageStart reply to SetStageStartData.
    /// </summary>
    public class stage_start_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_start_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CStageStart resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CStageStart>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetStageStartData(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_start_command data is null");
                }
            }
            return base.Excute(recvResult, callBack);
        }
    }


    /// <summary>
    /// Handles stage_end. It applies resources and the stage-end data and replaces the character
    /// list, then appends each returned message and inventory entry one at a time. msg_list and
    /// user_inven_list are read with no null check, so the reply has to carry both arrays, empty
    /// when there is nothing new.
    /// </summary>
    public class stage_end_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_end_command In");
            
            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CStageEnd resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CStageEnd>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    
                    UnitySingleton<NetworkTableHelper>.instance.SetStageEndData(resData);
                    UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);

                    // The Length test only skips an empty loop; a null msg_list throws
                    // NullReferenceException here.
                    if (resData.msg_list.Length > 0)
                    {
                        for (int i = 0; i < resData.msg_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetMessageListAdd(resData.msg_list[i]);
                        }
                    }
                    if (resData.user_inven_list.Length > 0)
                    {
                        for (int i = 0; i < resData.user_inven_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAdd(resData.user_inven_list[i]);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_end_command data is null");
                }
            }
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_message_list. The message list is cleared before anything else, so a reply with
    /// an empty or missing msg_list leaves it empty rather than holding the previous entries.
    /// </summary>
    public class user_message_list_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_message_list_command In");
            
            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserMessageList resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserMessageList>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMessageListClear();

                    if (resData.msg_list != null && resData.msg_list.Length > 0)
                    {
                        // The first message is also exposed through GetCreateEquipmentResult
                        // before the whole array goes to SetMessageListReSize.
                        UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentResult = resData.msg_list[0];
                        UnitySingleton<NetworkTableHelper>.instance.SetMessageListReSize(resData.msg_list);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("user_message_list_command data is null");
                }
            }
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_msg_get. It replaces NetworkTableData.msg_count with the count from the reply
    /// and applies the returned resources. The claimed messages themselves are not removed from the
    /// local list here.
    /// </summary>
    public class user_message_get_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_message_get_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserMessageGet resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserMessageGet>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.msg_count = "0";
                    Singleton<NetworkTableData>.instance.msg_count = resData.msg_count;
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_message_get_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

	/// <summary>
	/// Handles user_msg_booster by applying the resources and booster log from CUserMsgBooster.
	/// </summary>
	public class user_msg_booster_command : Command
	{
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_msg_booster_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserMsgBooster resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserMsgBooster>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetBoosterLog(resData.booster_log);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_msg_booster_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
		}
	}

    /// <summary>
    /// Handles an item sell reply. Only resources change locally; the inventory list is not touched
    /// here.
    /// </summary>
    public class equipment_sell_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("equipment_sell_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEquipmentSell resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEquipmentSell>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("equipment_sell_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles equipment level-up. It stores the whole CEquipmentLevelUp reply in
    /// NetworkTableData.equipment_level_up, then applies resources read back from that stored
    /// object. The free_*_levelup handlers below write only .success into whatever object this
    /// field holds, so its other fields keep the values of the last reply stored here.
    /// </summary>
    public class equipment_levelup_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("equipment_levelup_command In");

			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEquipmentLevelUp resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEquipmentLevelUp>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.equipment_level_up = resData;
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(Singleton<NetworkTableData>.instance.equipment_level_up.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("equipment_levelup_command data is null");
                }
            }

			return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles the equip reply by replacing the character list from CEquipmentEquipped. Its log
    /// lines use the weapon_equip name.
    /// </summary>
    public class equipment_equipped_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("weapon_equip_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEquipmentEquipped resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEquipmentEquipped>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("weapon_equip_command data is null");
                }
            }

			return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles card_evol; only the resources from CCardEvol are applied.
    /// </summary>
    public class card_evol_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("card_evol_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CCardEvol resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CCardEvol>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("card_evol_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_inven_list by passing the full CUserInvenListFlush inventory to
    /// SetUserInvenListReSize. user_inven_merging_command parses the same type and does the same.
    /// </summary>
    public class user_inven_list_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_inven_list_command In");

            if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserInvenListFlush resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserInvenListFlush>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListReSize(resData.user_inven_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_inven_list_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_inven_sell; only resources are applied, and inventory amounts are not adjusted
    /// here.
    /// </summary>
    public class user_inven_sell_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_inven_sell_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserInvenSell resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserInvenSell>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_inven_sell_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_inven_plus by storing the whole CUserInvenPlus reply in
    /// NetworkTableData.user_inven_plus, replacing the previous one; resources and inventory are
    /// not updated here.
    /// </summary>
    public class user_inven_plus_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_inven_plus_command In");
			
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserInvenPlus resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserInvenPlus>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.user_inven_plus = resData;
                }
                else
                {
                    UnityEngine.Debug.LogError("user_inven_plus_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_character_change by replacing the character list from the reply.
    /// </summary>
    public class user_character_change_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_character_change_command In");
			
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserCharacterChange resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserCharacterChange>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_character_change_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles item creation. It applies resources, sets the InventoryNew mark and, when messages
    /// come back, sets MsgNew. Only the first message and the first inventory entry are exposed and
    /// appended; later entries in either array are ignored. msg_list and user_inven_list are read
    /// without null checks, so both must be present, even if empty.
    /// </summary>
    public class user_equip_create_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_equip_create_command In");
			
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserEquipCreate resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserEquipCreate>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);

                    UnitySingleton<NewMarkController>.instance.SetNewMarkKey(NewMarkController.NewMarkInventoryInfo.InventoryNew, true);

                    if (resData.msg_list.Length > 0)
                    {
                        UnitySingleton<NewMarkController>.instance.SetNewMarkKey(LANVAREX.DataKey.MsgNew, true);
                        UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentResult = resData.msg_list[0];
                        UnitySingleton<NetworkTableHelper>.instance.SetMessageListAdd(resData.msg_list[0]);
                    }
                    // The lobby flush runs after both new marks have been set, and whether or not
                    // a message came back.
                    Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);

                    if (resData.user_inven_list.Length > 0)
                    {
                        // The first created item is exposed through GetCreateEquipmentEquipResult
                        // and appended to the inventory.
                        UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentEquipResult = resData.user_inven_list[0];
                        UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAdd(resData.user_inven_list[0]);
                    }
					
					if (resData.user_inven_list.Length > 0)
                    {
                        UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentEquipResult = resData.user_inven_list[0];
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("user_equip_create_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles market_buy_booster by applying resources and the booster log. While the tutorial is
    /// not all clear, it also sets the Act06 and tutorialSkillCard save points, saves the drawn
    /// card's item id under tutorialSkillCardItemID and adds a level-1 card with flag "0" to the
    /// tutorial inventory. user_login_command reads that saved id back to rebuild the card.
    /// </summary>
    public class market_buy_booster_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("market_buy_booster_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CBoosterGacha resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CBoosterGacha>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetBoosterLog(resData.booster_log);
                    if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                    {
                        UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.Act06_TutorialCardGachaComplete, true);

                        if (CustomPlayerPrefs.GetIntData(LANVAREX.TutorialKey.TutorialAllClear) == 0)
                        {
                            UnitySingleton<TutorialSavePointController>.instance.SetSavePoint(LANVAREX.TutorialKey.tutorialSkillCard, true);
                        }

                        // booster_log must be present on this path: its item_id is read here, and
                        // a null booster_log throws.
                        CustomPlayerPrefs.SetStringData(LANVAREX.TutorialKey.tutorialSkillCardItemID, resData.booster_log.item_id);
                        NetworkPacketProtocol.CUserInvenList tempInvenList = new NetworkPacketProtocol.CUserInvenList();
                        tempInvenList.amount = "1";
                        tempInvenList.flag = "0";
                        tempInvenList.inven_type = "12";
                        tempInvenList.item_id = resData.booster_log.item_id.ToString();
                        tempInvenList.level = "1";
                        tempInvenList.max_amount = "1";
                        UnitySingleton<NetworkTableHelper>.instance.SetUserTutorialInvenAdd(tempInvenList);
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("market_buy_booster_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    //---2018.03.30 게임 현장 부활 추가
    public class stage_resurrection_command : Command
    {
        /// <summary>
        /// Handles stage_resurrection by applying the resources from CUserResurrection.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_resurrection_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserResurrection resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserResurrection>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_resurrection_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    //---2018.03.30 캐릭터 구매 추가
    public class markey_buy_character_command : Command
    {
        /// <summary>
        /// Handles the character purchase. Resources are applied, the returned inventory is
        /// appended with SetUserInvenListAddRange, and the returned character list replaces the old
        /// one. Either array that is null or empty is skipped with its own error log, so a reply
        /// with characters but no inventory still updates the characters.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("markey_buy_character_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserCharacterBuy resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserCharacterBuy>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);

                    if (resData.user_inven_list != null && resData.user_inven_list.Length > 0)
                    {
                        UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAddRange(resData.user_inven_list);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("resData.user_inven_list is Null Or Length == 0");
                    }
                    if (resData.user_char_list != null && resData.user_char_list.Length > 0)
                    {
                        UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("resData.user_char_list is Null Or Length == 0");
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("markey_buy_character_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    //---2018.03.30 펙 추가 구매
    public class markey_buy_service_command : Command
    {
        /// <summary>
        /// Handles the service purchase reply, parsed as CInventorySlotAdd; only resources are
        /// applied.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("markey_buy_service_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CInventorySlotAdd resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CInventorySlotAdd>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("markey_buy_service_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles quest_prize and applies resources. For returned messages it sets the MsgNew pref,
    /// runs lobbyNewMarkFlush, exposes the first message through GetCreateEquipmentResult and
    /// appends all of them. For returned inventory it keeps the first entry in
    /// NetworkTableData.card_evol_inven_list and appends all of them. Both arrays are null-checked,
    /// so the reply may omit either.
    /// </summary>
    public class quest_prize_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("quest_prize_command In");
            
			if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CQuestPrize resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CQuestPrize>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);

                    if (resData.msg_list != null && resData.msg_list.Length > 0)
                    {
                        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, true);
                        // The flush runs before the messages below are appended to the list.
                        Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);
                        UnitySingleton<NetworkTableHelper>.instance.GetCreateEquipmentResult = resData.msg_list[0];
                        for (int i = 0; i < resData.msg_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetMessageListAdd(resData.msg_list[i]);
                        }
                    }
                    if (resData.user_inven_list != null && resData.user_inven_list.Length > 0)
                    {
                        Singleton<NetworkTableData>.instance.card_evol_inven_list = resData.user_inven_list[0];
                        for (int i = 0; i < resData.user_inven_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAdd(resData.user_inven_list[i]);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("quest_prize_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

	/// <summary>
	/// Handles infinity_stage_start by handing the whole CInfinityStageStart reply to
	/// SetInfinityStageStartData.
	/// </summary>
	public class infinity_stage_start_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("infinity_stage_start_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CInfinityStageStart resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CInfinityStageStart>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityStageStartData(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("infinity_stage_start_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles infinity_stage_end the same way stage_end_command handles stage_end, with
    /// infinity-mode data. msg_list and user_inven_list again have to be non-null.
    /// </summary>
    public class infinity_stage_end_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("infinity_stage_end_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CInfinityStageEnd resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CInfinityStageEnd>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityStageEndData(resData);

                    UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);

                    if (resData.msg_list.Length > 0)
                    {
                        for (int i = 0; i < resData.msg_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetMessageListAdd(resData.msg_list[i]);
                        }
                    }
                    if (resData.user_inven_list.Length > 0)
                    {
                        for (int i = 0; i < resData.user_inven_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAdd(resData.user_inven_list[i]);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("infinity_stage_end_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_list by replacing the pending-request list and the friend list from
    /// CUserFriendList. user_friend_del_command parses the same type, so a delete reply refreshes
    /// both lists the same way.
    /// </summary>
    public class user_friend_list_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_list_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserFriendList resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserFriendList>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetRequestFriendList(resData.request_friend_list);

                    UnitySingleton<NetworkTableHelper>.instance.SetFriendList(resData.friend_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_friend_list_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_push by replacing the push-friend list.
    /// </summary>
    public class user_friend_push_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_push_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserFriendPush resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserFriendPush>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetPushFriendList(resData.push_friend_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_friend_push_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_search by storing the search result list.
    /// </summary>
    public class user_friend_search_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_search_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserFriendSearch resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserFriendSearch>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetSearchFriendList(resData.user_search_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_friend_search_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_send without reading the reply; only the log and the base call run.
    /// </summary>
    public class user_friend_send_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_send_command In");
            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_accept. It passes the whole CFriendAccept reply to SetFriendAccept and
    /// its flag separately to SetFriendAcceptFriendFlag.
    /// </summary>
    public class user_friend_accept_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_accept_command In");
			
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CFriendAccept resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CFriendAccept>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetFriendAccept(resData);
                    UnitySingleton<NetworkTableHelper>.instance.SetFriendAcceptFriendFlag(resData.flag);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_friend_accept_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_del. The reply carries full request and friend lists, which replace the
    /// current ones as in user_friend_list_command.
    /// </summary>
    public class user_friend_del_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_del_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserFriendList resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserFriendList>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetRequestFriendList(resData.request_friend_list);

                    UnitySingleton<NetworkTableHelper>.instance.SetFriendList(resData.friend_list);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_friend_del_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_friend_prize by passing friend_day_prize from CUserFriendPrizeArray to
    /// SetFriendPrize.
    /// </summary>
    public class user_friend_prize_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_friend_prize_command In");
            
			if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
			{
				NetworkPacketProtocol.CUserFriendPrizeArray resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserFriendPrizeArray>(recvResult.data);
				if (resData != null)
				{
					UnitySingleton<NetworkTableHelper>.instance.SetFriendPrize(resData.friend_day_prize);
				}
				else
				{
					UnityEngine.Debug.LogError("user_friend_prize_command data is null");
				}
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles infinity_stage_ranking by setting the overall, friend and own ranking lists, then
    /// the player's own score.
    /// </summary>
    public class infinity_stage_ranking_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("infinity_stage_ranking_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CInfinityStageRanking resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CInfinityStageRanking>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityRankingInfo(resData.infinity_ranking);

                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityFriendRankingInfo(resData.infinity_friend_ranking);
                    
                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityMyRankingInfo(resData.my_infinity_ranking);
                    // A reply without my_infinity_score gets a new score object with score "0", so
                    // SetInfinityRankingScoreInfo never receives null.
                    if (resData.my_infinity_score == null)
                    {
                        resData.my_infinity_score = new NetworkPacketProtocol.CInfinityStageRankingScoreInfo();
                        resData.my_infinity_score.score = "0";
                    }
                    UnitySingleton<NetworkTableHelper>.instance.SetInfinityRankingScoreInfo(resData.my_infinity_score);
                }
                else
                {
                    UnityEngine.Debug.LogError("infinity_stage_ranking_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles stage_friend_ranking. NetworkTableData.stage_ranking is cleared directly first, so a
    /// reply without rankings leaves it empty rather than keeping the previous reply's entries.
    /// SetMyRankingInfo is called even when stage_score is null.
    /// </summary>
    public class stage_friend_ranking_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_friend_ranking_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CStageFriendRanking resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CStageFriendRanking>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.stage_ranking.Clear();
                    if (resData.stage_ranking != null && resData.stage_ranking.Length > 0)
                    {
                        UnitySingleton<NetworkTableHelper>.instance.SetFriendRankingInfo(resData.stage_ranking);
                    }

                    UnitySingleton<NetworkTableHelper>.instance.SetMyRankingInfo(resData.stage_score);
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_friend_ranking_command  data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles market_buy_money. Resources go through SetMarketGoodsFlush, as in the coin, upstone,
    /// google and apple handlers, rather than SetGoodsFlush.
    /// </summary>
    public class market_buy_money_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("market_buy_money_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMarketGoodsResources resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketGoodsResources>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resData.resources);
                }
				else
				{
					UnityEngine.Debug.LogError("market_buy_money_command data is null");
					
					// Second try: the data is parsed as CMarketGoodsCharacterResources, whose
					// inventory and character lists replace the current ones. If this also yields
					// null, nothing is stored and no further error is logged.
					NetworkPacketProtocol.CMarketGoodsCharacterResources resDataSecond = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketGoodsCharacterResources>(recvResult.data);
					if(resDataSecond != null)
					{
						UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resDataSecond.resources);
						
						UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListReSize(resDataSecond.user_inven_list);
						UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resDataSecond.user_char_list);
					}
				}
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles market_buy_coin; only resources are applied, through SetMarketGoodsFlush.
    /// </summary>
    public class market_buy_coin_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("market_buy_coin_command In");
			
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMarketGoodsResources resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketGoodsResources>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("market_buy_coin_command  data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles market_buy_upstone; only resources are applied, through SetMarketGoodsFlush.
    /// </summary>
    public class market_buy_upstone_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("market_buy_upstone_command In");
            
			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMarketGoodsResources resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketGoodsResources>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("market_buy_upstone_command  data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_sns_reward by passing the whole CUserSns reply to SetSnsInfo. The null branch
    /// is written first, but the outcome matches the other handlers.
    /// </summary>
    public class user_sns_reward_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_sns_reward_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserSns resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserSns>(recvResult.data);
                if (resData == null)
                {
                    UnityEngine.Debug.LogError("user_sns_reward_command data is null");
                }
                else
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetSnsInfo(resData);
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_inven_merging. The merged inventory arrives as a full list and replaces the
    /// current one through SetUserInvenListReSize; the error log uses the user_inven_list name.
    /// </summary>
    public class user_inven_merging_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_inven_merging_command In");

			if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
			{
				NetworkPacketProtocol.CUserInvenListFlush resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserInvenListFlush>(recvResult.data);
				if (resData != null)
				{
					UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListReSize(resData.user_inven_list);
				}
				else
				{
					UnityEngine.Debug.LogError("user_inven_list_command data is null");
				}
			}

			return base.Excute(recvResult, callBack);
        }
    }


    /// <summary>
    /// Handles user_devices_out, the reply to UserDeviceChange, by passing the CUserDeviceChange
    /// data to SetDeivceOtp.
    /// </summary>
    public class user_devices_out_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_devices_out_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserDeviceChange resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserDeviceChange>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetDeivceOtp(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("user_inven_list_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    /// <summary>
    /// Handles user_devices_in without reading the reply; only the log and the base call run.
    /// </summary>
    public class user_devices_In_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("user_devices_In_command In");

            return base.Excute(recvResult, callBack);
        }

    }

    /// <summary>
    /// Handles market_buy_google; resources from CMarketBuyInfo go through SetMarketGoodsFlush.
    /// </summary>
    public class market_buy_google_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("market_buy_google_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMarketBuyInfo resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketBuyInfo>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resData.resources);
                }
                else
                {
                    UnityEngine.Debug.LogError("market_buy_google_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

	/// <summary>
	/// Handles market_buy_apple with the same CMarketBuyInfo parsing and SetMarketGoodsFlush as the
	/// google handler.
	/// </summary>
	public class market_buy_apple_command : Command
	{
		public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
		{
            UnityEngine.Debug.Log("market_buy_apple_command In");

			if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
			{
				NetworkPacketProtocol.CMarketBuyInfo resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMarketBuyInfo>(recvResult.data);
				if (resData != null)
				{
					UnitySingleton<NetworkTableHelper>.instance.SetMarketGoodsFlush(resData.resources);
				}
				else
				{
                    UnityEngine.Debug.LogError("market_buy_apple_command data is null");
				}
			}

			return base.Excute(recvResult, callBack);
		}
	}

	/// <summary>
	/// Handles user_tutorial, the reply to TutorialClear; only the resources from CUserTutorial are
	/// applied.
	/// </summary>
	public class user_tutorial_command : Command
	{
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_tutorial_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserTutorial resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserTutorial>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                }
                else
                {
					UnityEngine.Debug.LogError("user_tutorial_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
	}

	/// <summary>
	/// Handles user_day_quest_clear. It replaces today's quests, applies resources, then sets the
	/// completion bonus when there is one.
	/// </summary>
	public class user_day_quest_clear_command : Command
	{
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("user_day_quest_clear_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CUserTodayQuest resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CUserTodayQuest>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetTodayQuest(resData.day_quest);

                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);

                    // Both bonus fields are parsed with int.Parse inside the try. A null
                    // bonus_reward, a non-numeric or empty field, or a value beyond int range
                    // throws, and the exception is caught and logged without setting a bonus. For
                    // example, type "3" with amount "50" sets the bonus, while amount "0" parses
                    // but skips it.
                    try
                    {
                        int tempRewardType = int.Parse(resData.bonus_reward.reward_type);
                        int tempRewardAmount = int.Parse(resData.bonus_reward.amount);
                        if (resData.bonus_reward != null && tempRewardType != 0 && tempRewardAmount != 0)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetTodayQuestCompleteBonus(resData.bonus_reward);
                        }
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("argument out of range or null reference from user_day_quest_clear_command");
                    }
				}
				else
				{
					UnityEngine.Debug.LogError("user_day_quest_clear_command data is null");
				}
            }

            return base.Excute(recvResult, callBack);
        }
	}

    /// <summary>
    /// Handles minigame_start by passing the reply's index to SetMiniGameIndex. MiniGameEnd later
    /// sends the value of GetMiniGameIndex() with its request.
    /// </summary>
    public class minigame_start_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("minigame_start_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMiniGame resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMiniGame>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetMiniGameIndex(resData.index);
                }
                else
                {
                    UnityEngine.Debug.LogError("minigame_start_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }

    }
    /// <summary>
    /// Handles minigame_end without reading the reply; only the log and the base call run.
    /// </summary>
    public class minigame_end_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("minigame_end_command In");

            return base.Excute(recvResult, callBack);
        }

    }

    /// <summary>
    /// Handles market_buy_booster_set. It applies resources and hands the whole CMultiBoosterGacha
    /// reply to SetMultiBoosterLog.
    /// </summary>
    public class market_buy_booster_set_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("market_buy_booster_set_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CMultiBoosterGacha resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CMultiBoosterGacha>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetMultiBoosterLog(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("market_buy_booster_set_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }

    }

    #region VPreca Free Time

    // VPreca
    public class free_stage_resurrection_command : Command
    {
        /// <summary>
        /// Handles free_stage_resurrection. Only the free-content time changes; no resources are
        /// applied.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_stage_resurrection_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsStageResurrection>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_stage_resurrection_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    // VPreca
    public class free_buy_coin_command : Command
    {
        /// <summary>
        /// Handles free_buy_coin by applying resources and the free-content time. Its log lines use
        /// the free_stage_resurrection name.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_stage_resurrection_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsFreeBuyCoin>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_stage_resurrection_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    // VPreca
    public class free_weapon_levelup_command : Command
    {
        /// <summary>
        /// Handles free_weapon_levelup. It writes success into the object
        /// NetworkTableData.equipment_level_up already holds, then applies resources and the
        /// free-content time. If that field holds no object yet, the first line throws
        /// NullReferenceException.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_weapon_levelup_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsWeaponLevelUp>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.equipment_level_up.success = resData.success;
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_weapon_levelup_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    public class free_armor_levelup_command : Command
    {
        /// <summary>
        /// Handles free_armor_levelup with the same steps as free_weapon_levelup_command. success
        /// again lands on the existing equipment_level_up object.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_armor_levelup_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsArmorLevelUp>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.equipment_level_up.success = resData.success;
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_armor_levelup_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }

    public class free_card_levelup_command : Command
    {
        /// <summary>
        /// Handles free_card_levelup with the same steps as the weapon and armor variants, sharing
        /// the equipment_level_up object.
        /// </summary>
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_card_levelup_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsCardLevelUp>(recvResult.data);
                if (resData != null)
                {
                    Singleton<NetworkTableData>.instance.equipment_level_up.success = resData.success;
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_card_levelup_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }
    /// <summary>
    /// Handles free_buy_booster by applying resources, the booster log and the free-content time.
    /// </summary>
    public class free_buy_booster_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("free_buy_booster_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                var resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CAdsBuyBooster>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
                    UnitySingleton<NetworkTableHelper>.instance.SetBoosterLog(resData.booster_log);
                    UnitySingleton<NetworkTableHelper>.instance.SetFreeContentsTime(resData.free_contents_time);
                }
                else
                {
                    UnityEngine.Debug.LogError("free_buy_booster_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
    }
    #endregion


	#region BossDungeon

	/// <summary>
	/// Handles the event-dungeon start reply by passing the whole CEventDungeonStart to
	/// SetEventStageStartData. On the request side, EventDungeonStart picks the endpoint from the
	/// game mode.
	/// </summary>
	public class stage_eventdungeon_start_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
			UnityEngine.Debug.Log("stage_eventdungeon_start_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEventDungeonStart resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEventDungeonStart>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetEventStageStartData(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_eventdungeon_start_command data is null");
                }
            }
            return base.Excute(recvResult, callBack);
        }
	}


	/// <summary>
	/// Handles the event-dungeon end reply. It updates the play count and day prize, applies
	/// resources and end data, replaces the character list and appends each message and inventory
	/// entry. As in stage_end_command, msg_list and user_inven_list have to be non-null.
	/// </summary>
	public class stage_eventdungeon_end_command : Command
    {
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_eventdungeon_end_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEventDungeonEnd resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEventDungeonEnd>(recvResult.data);
                if (resData != null)
                {
					UnitySingleton<NetworkTableHelper>.instance.SetEventDungeonGameCount(resData.game_count);
					UnitySingleton<NetworkTableHelper>.instance.SetEventDungeonDayPrize(resData.day_prize);
					UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush(resData.resources);
					UnitySingleton<NetworkTableHelper>.instance.SetEventStageEndData(resData);
					UnitySingleton<NetworkTableHelper>.instance.SetUserCharacterListReSize(resData.user_char_list);

                    if (resData.msg_list.Length > 0)
                    {
                        for (int i = 0; i < resData.msg_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetMessageListAdd(resData.msg_list[i]);
                        }
                    }
                    if (resData.user_inven_list.Length > 0)
                    {
                        for (int i = 0; i < resData.user_inven_list.Length; i++)
                        {
                            UnitySingleton<NetworkTableHelper>.instance.SetUserInvenListAdd(resData.user_inven_list[i]);
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_eventdungeon_end_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
	}

	/// <summary>
	/// Handles the event-dungeon count reply by passing the whole CEventDungeonDayCount to
	/// SetEventDayCount. Its log lines use the stage_day_count name.
	/// </summary>
	public class stage_eventdungeon_count_command : Command
	{
        public override bool Excute(NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack)
        {
            UnityEngine.Debug.Log("stage_day_count_command In");

            if (recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK)
            {
                NetworkPacketProtocol.CEventDungeonDayCount resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CEventDungeonDayCount>(recvResult.data);
                if (resData != null)
                {
                    UnitySingleton<NetworkTableHelper>.instance.SetEventDayCount(resData);
                }
                else
                {
                    UnityEngine.Debug.LogError("stage_day_count_command data is null");
                }
            }

            return base.Excute(recvResult, callBack);
        }
	}

	#endregion


	#region Halloween

    /// <summary>
    /// Handles event_hallow_game without reading the reply; only the log and the base call run.
    /// </summary>
    public class event_hallow_game_command : Command
	{
		public override bool Excute( NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack )
		{
			UnityEngine.Debug.Log( "event_hallow_game_command In" );
			return base.Excute( recvResult, callBack );
        }
	}

    /// <summary>
    /// Handles event_hallow_info by storing the event point total and the prize log.
    /// </summary>
    public class event_hallow_info_command : Command
	{
		public override bool Excute( NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack )
		{
			UnityEngine.Debug.Log( "stage_day_count_command In" );

			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK )
			{
				NetworkPacketProtocol.CHalloweenPumpkinInfo resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CHalloweenPumpkinInfo>( recvResult.data );
                if (resData != null)
                {
					UnitySingleton<NetworkTableHelper>.instance.SetHalloweenPoint( resData.game_point );
					UnitySingleton<NetworkTableHelper>.instance.SetHalloweenPrize( resData.game_prize_log );
                }
                else
                {
                    UnityEngine.Debug.LogError( "stage_day_count_command data is null" );
                }
            }

			return base.Excute( recvResult, callBack );
        }
	}

    /// <summary>
    /// Handles event_hallow_prize by storing the updated prize log and applying resources.
    /// </summary>
    public class event_hallow_prize_command : Command
	{
		public override bool Excute( NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack )
		{
			UnityEngine.Debug.Log( "stage_day_count_command In" );

			if ( recvResult.ret_code == LANVAREX.ERROR_CODE.RET_OK )
			{
				NetworkPacketProtocol.CHalloweenPrizeRequest resData = XJsonHelper.Deserialize<NetworkPacketProtocol.CHalloweenPrizeRequest>( recvResult.data );
                if (resData != null)
                {
					UnitySingleton<NetworkTableHelper>.instance.SetHalloweenPrize( resData.game_prize_log );
					UnitySingleton<NetworkTableHelper>.instance.SetGoodsFlush( resData.resources );
                }
                else
                {
                    UnityEngine.Debug.LogError( "stage_day_count_command data is null" );
                }
            }

			return base.Excute( recvResult, callBack );
        }
	}

	#endregion
}
