/*
 * Builds client requests. Each method gathers its fields and calls NetworkManager.Send with an
 * endpoint name and the caller's callback. Simple calls use parallel keys and values arrays,
 * matched by position. Calls that need nesting or non-string values build a Dictionary<object,
 * object> and use the dictionary overload of Send. Most requests send the user_idx and session_key
 * that user_login_command wrote to CustomPlayerPrefs, so they depend on a handled login. A few
 * pick the endpoint at run time from the item type, market type or current game mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public partial class NetworkTableController : Singleton<NetworkTableController>
{
	/// <summary>
	/// Sends only the device id and the facebook_oauth value. No user_idx or session_key goes with
	/// it, so it does not depend on the prefs a login writes.
	/// </summary>
	public void UserChk(string devices_id, string facebook_oauth, Action<string, string> callBack)
	{
		var keys = new string[]{
			LANVAREX.NetworkDataKey.devices_id,
			LANVAREX.NetworkDataKey.facebook_oauth,
		};

		var values = new string[]{
			devices_id, 
			facebook_oauth
		};

		UnitySingleton<NetworkManager>.instance.Send("user_chk", keys ,values, callBack);
	}

	/// <summary>
	/// Sends device id, facebook_oauth and the nick_name exactly as given. Only the copy
	/// user_login_command later stores in prefs is Base64-encoded.
	/// </summary>
	public void UserJoin(string devices_id, string facebook_oauth, string nick_name, Action<string, string> callBack)
	{
		var keys = new string[]{
			LANVAREX.NetworkDataKey.devices_id,
			LANVAREX.NetworkDataKey.facebook_oauth,
			LANVAREX.NetworkDataKey.nick_name,
		};

		var values = new string[]{
			devices_id, 
			facebook_oauth,
			nick_name
		};

		UnitySingleton<NetworkManager>.instance.Send("user_join", keys ,values, callBack);
	}

	/// <summary>
	/// Sends device id, facebook_oauth, os_type and os_version. os_type is sent as "1" on every
	/// platform, and os_version is taken from SystemInfo.operatingSystem.
	/// </summary>
	public void UserLogin(string devices_id, string facebook_oauth, Action<string, string> callBack)
	{
		var keys = new string[] {
		    LANVAREX.NetworkDataKey.devices_id,
			LANVAREX.NetworkDataKey.facebook_oauth,
		    LANVAREX.NetworkDataKey.os_type,
		    LANVAREX.NetworkDataKey.os_version,
		};

		string strOsType = string.Empty;
		string strOsVersion = string.Empty;

		strOsType = "1"; // google
		// The OS string is split on '/' and the first segment containing "Android" is kept. For
		// example, "Android OS 8.0.0 / API-26" gives the segment "Android OS 8.0.0 " and the
		// version "8.0.0 ", trailing space included.
		string[] os = SystemInfo.operatingSystem.Split('/');
		string strAndroid = string.Empty;
		for (int i = 0; i < os.Length; i++)
		{
			if (os[i].Contains("Android"))
			{
				strAndroid = os[i];
				break;
			}
		}
		// When no segment mentions Android, strAndroid stays empty, and os_version is replaced
		// only when UtilManager.StringNullCheck returns false.
		if (!UtilManager.StringNullCheck(strAndroid))
		{
			strOsVersion = strAndroid.Replace("Android OS ", string.Empty);	
		}

		var values = new string[] {
		    devices_id,
			facebook_oauth,
		    strOsType,
		    strOsVersion
		};

		UnitySingleton<NetworkManager>.instance.Send("user_login", keys ,values, callBack);
	}

	/// <summary>
	/// Sends only the stored user_idx; this is one of the few post-login calls without session_key.
	/// </summary>
	public void UserOut(Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_out", keys, values, callBack);
	}

	/// <summary>
	/// Sends the stored user_idx and session_key with no other fields; the reply refreshes
	/// resources and timers in user_charge_coin_command.
	/// </summary>
	public void UserChargeCoin(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
		    LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_charge_coin", keys, values, callBack);
	}

	/// <summary>
	/// Sends user_idx, session_key and the stage index, plus the equipped item indexes nested in
	/// their own dictionary.
	/// </summary>
	public void StageStart(int stage_idx, string[] indexes, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.stage_idx, stage_idx.ToString());

		Dictionary<object, object> dicRootArray = new Dictionary<object, object>();
		dicRootArray.Clear();

		for (int i = 0; i < indexes.Length; i++)
		{
			if (indexes[i].ToString() != string.Empty) // 장비가 비어있지 않을때
			{
				// Keys use the 1-based position, so gaps stay. For example, {"12","","7"} gives
				// index1="12" and index3="7", with no index2.
				int num = i + 1;
				dicRootArray.Add(LANVAREX.NetworkDataKey.index + num, indexes[i]);
			}
		}

		// The slot dictionary goes under the indexs key as a nested object, which is why the
		// dictionary overload of Send is used.
		dicRoot.Add(LANVAREX.NetworkDataKey.indexs, dicRootArray);

		UnitySingleton<NetworkManager>.instance.Send("stage_start", dicRoot, callBack);
	}

	/// <summary>
	/// Sends the stage result. Each star bool becomes "1" or "0", the numbers become decimal
	/// strings, and flag is "1" for Victory and "2" for any other GameResult.
	/// </summary>
	public void StageEnd(string index, bool star1, bool star2, bool star3, bool star4, int money, int score,
		int exp, LANVAREX.GameResult flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
			LANVAREX.NetworkDataKey.star1,
			LANVAREX.NetworkDataKey.star2,
			LANVAREX.NetworkDataKey.star3,
			LANVAREX.NetworkDataKey.star4,
			LANVAREX.NetworkDataKey.money,
			LANVAREX.NetworkDataKey.score,
			LANVAREX.NetworkDataKey.exp,
			LANVAREX.NetworkDataKey.flag,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		    star1 == true ? "1" : "0",
			star2 == true ? "1" : "0",
			star3 == true ? "1" : "0",
			star4 == true ? "1" : "0",
			money.ToString(),
			score.ToString(),
			exp.ToString(),
			flag == LANVAREX.GameResult.Victory ? "1" : "2",
		};

		UnitySingleton<NetworkManager>.instance.Send("stage_end", keys, values, callBack);
	}

	/// <summary>
	/// Requests the message list; the reply clears and refills it in user_message_list_command.
	/// </summary>
	public void UserMessageList(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_message_list", keys, values, callBack);
	}

	/// <summary>
	/// Claims messages, sending only the requested indexes that also appear as a msg_idx in
	/// NetworkTableData.msg_list.
	/// </summary>
	public void UserMsgGet(string[] indexes, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		Dictionary<object, object> dicRootArray = new Dictionary<object, object>();
		dicRootArray.Clear();

		for (int i = 0; i < indexes.Length; i++)
		{
			if (indexes[i] != string.Empty)
			{
				// Each requested index is matched against the local list and keyed by its 1-based
				// position. For example, indexes {"5","9"} with only "9" held locally gives
				// index2="9". Two local messages with the same msg_idx would make Dictionary.Add
				// throw ArgumentException.
				for (int j = 0; j < Singleton<NetworkTableData>.instance.msg_list.Count; j++)
				{
					if (Singleton<NetworkTableData>.instance.msg_list[j].msg_idx == indexes[i])
					{
						int num = i + 1;
						dicRootArray.Add(LANVAREX.NetworkDataKey.index + num, Singleton<NetworkTableData>.instance.msg_list[j].msg_idx);
					}
				}
			}
		}

		dicRoot.Add(LANVAREX.NetworkDataKey.indexs, dicRootArray);

		UnitySingleton<NetworkManager>.instance.Send("user_msg_get", dicRoot, callBack);
	}

	/// <summary>
	/// Sends a single message index to user_msg_booster.
	/// </summary>
	public void UserMsgBooster(string index, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
					LANVAREX.NetworkDataKey.session_key,
					LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_msg_booster", keys, values, callBack);
	}

	/// <summary>
	/// Sells one item. The endpoint name comes from GetSendKey(itemType, Sell), so the one method
	/// serves every inventory type.
	/// </summary>
	public void EquipmentSell(LANVAREX.InventoryType itemType, string index, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		};

		string sendKey = UnitySingleton<NetworkTableHelper>.instance.GetSendKey(itemType, LANVAREX.InventoryItemAction.Sell);

		UnitySingleton<NetworkManager>.instance.Send(sendKey, keys, values, callBack);
	}

	/// <summary>
	/// Levels up one item, with the endpoint chosen by GetSendKey(itemType, LevelUp) as in
	/// EquipmentSell.
	/// </summary>
	public void EquipmentLevelup(LANVAREX.InventoryType itemType, string index, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		};

		string sendKey = UnitySingleton<NetworkTableHelper>.instance.GetSendKey(itemType, LANVAREX.InventoryItemAction.LevelUp);

		UnitySingleton<NetworkManager>.instance.Send(sendKey, keys, values, callBack);
	}

	/// <summary>
	/// Equips a weapon by index through the fixed weapon_equip endpoint; no character id is sent.
	/// </summary>
	public void WeaponEquip(string index, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		};

		UnitySingleton<NetworkManager>.instance.Send("weapon_equip", keys, values, callBack);
	}

	/// <summary>
	/// Equips armor on the given character. The int flag is sent as its decimal string.
	/// </summary>
	public void ArmorEquip(string char_id, string index, int flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.char_id,
			LANVAREX.NetworkDataKey.flag,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			char_id,
			flag.ToString(),
			index,
		};

		UnitySingleton<NetworkManager>.instance.Send("armor_equip", keys, values, callBack);
	}

	/// <summary>
	/// Same fields and ordering as ArmorEquip, sent to card_equip.
	/// </summary>
	public void CardEquip(string char_id, string index, int flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.char_id,
			LANVAREX.NetworkDataKey.flag,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			char_id,
			flag.ToString(),
			index,
		};

		UnitySingleton<NetworkManager>.instance.Send("card_equip", keys, values, callBack);
	}

	/// <summary>
	/// Sends two item indexes, index and index2, to card_evol.
	/// </summary>
	public void CardEvol(string index, string index2, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		    LANVAREX.NetworkDataKey.index2,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		    index2,
		};

		UnitySingleton<NetworkManager>.instance.Send("card_evol", keys, values, callBack);
	}

	/// <summary>
	/// Requests the full inventory; the reply replaces the local list.
	/// </summary>
	public void UserInventoryList(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_inven_list", keys, values, callBack);
	}

	/// <summary>
	/// Sells an amount of one stackable item; amount is passed through as a string.
	/// </summary>
	public void UserInventoryStuffSell(string index, string amount, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
			LANVAREX.NetworkDataKey.amount,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
			amount,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_inven_sell", keys, values, callBack);        
	}

	/// <summary>
	/// Sends two inventory indexes, index and index2, to user_inven_plus.
	/// </summary>
	public void UserInventoryStuffPlus(string index, string index2, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		    LANVAREX.NetworkDataKey.index2,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,
		    index2,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_inven_plus", keys, values, callBack);        
	}

	/// <summary>
	/// Switches the active character; the reply replaces the local character list.
	/// </summary>
	public void UserCharacterChange(string char_id, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.char_id,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			char_id,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_character_change", keys, values, callBack);        
	}

	/// <summary>
	/// Creates an item from create_idx and the given material indexes. The endpoint comes from
	/// GetSendKey(invenType, Create). The indexes travel as boxed ints rather than strings.
	/// </summary>
	public void UserCreateEquip(LANVAREX.InventoryType invenType, string create_idx, int[] indexes, Action<string, string> callBack)
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.create_Idx, create_idx);

		Dictionary<object, object> dicRootArray = new Dictionary<object, object>();
		dicRootArray.Clear();

		for (int i = 0; i < indexes.Length; i++)
		{
			if (indexes[i].ToString() != string.Empty) // 장비가 비어있지 않을때
			{
				// Each material gets a 1-based key, so {101,102} becomes index1=101 and
				// index2=102.
				int num = i + 1;
				dicRootArray.Add(LANVAREX.NetworkDataKey.index + num, indexes[i]);
			}
		}

		dicRoot.Add(LANVAREX.NetworkDataKey.indexs, dicRootArray);

		UnitySingleton<NetworkManager>.instance.Send(UnitySingleton<NetworkTableHelper>.instance.GetSendKey(invenType, LANVAREX.InventoryItemAction.Create), dicRoot, callBack);
	}

	/// <summary>
	/// Buys a single booster by product code through market_buy_booster.
	/// </summary>
	public void UserGacha(string product_code, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.product_code, product_code);

		UnitySingleton<NetworkManager>.instance.Send("market_buy_booster", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a normal-stage resurrection with only user_idx and session_key.
	/// </summary>
	public void UserResurrection(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		UnitySingleton<NetworkManager>.instance.Send("stage_resurrection", dicRoot, callBack);
	}

	/// <summary>
	/// Requests an infinity-mode restart. The index is read from GetInfinityStartStage(), which has
	/// to return a stage object at this point or the call throws before sending.
	/// </summary>
	public void UserInfinityResurrection(Action<string, string> callBack)
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, UnitySingleton<NetworkTableHelper>.instance.GetInfinityStartStage().index);

		UnitySingleton<NetworkManager>.instance.Send("infinity_stage_restart", dicRoot, callBack);
	}

	/// <summary>
	/// Buys a character by product code through market_buy_character. MarketBuyItem with the
	/// Character type targets the same endpoint using keys and values arrays.
	/// </summary>
	public void UserCharacterBuy(string product_code, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.product_code, product_code);

		UnitySingleton<NetworkManager>.instance.Send("market_buy_character", dicRoot, callBack);
	}

	/// <summary>
	/// Buys an inventory service by product code through market_buy_service.
	/// </summary>
	public void UserInventorySlotAdd(string product_code, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.product_code, product_code);

		UnitySingleton<NetworkManager>.instance.Send("market_buy_service", dicRoot, callBack);
	}

	/// <summary>
	/// Claims a quest reward by quest index.
	/// </summary>
	public void UserQuestPrize(string index, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, index);

		UnitySingleton<NetworkManager>.instance.Send("quest_prize", dicRoot, callBack);
	}

	/// <summary>
	/// Starts an infinity run with the given flag. indexs is sent as an empty string rather than a
	/// nested dictionary.
	/// </summary>
	public void InfinityStageStart(string flag, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.flag, flag);
		dicRoot.Add(LANVAREX.NetworkDataKey.indexs, string.Empty);

		UnitySingleton<NetworkManager>.instance.Send("infinity_stage_start", dicRoot, callBack);
	}

	/// <summary>
	/// Reports an infinity run. The wave count is read from InGamePlayManager at send time rather
	/// than passed in, so it reflects the state at the moment of the call.
	/// </summary>
	public void InfinityStageEnd(string index, int money, int score, int exp, int killCount, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
			LANVAREX.NetworkDataKey.money,
			LANVAREX.NetworkDataKey.score,
			LANVAREX.NetworkDataKey.exp,
			LANVAREX.NetworkDataKey.kill,
			LANVAREX.NetworkDataKey.wave_count,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			index,			
			money.ToString(),
			score.ToString(),
			exp.ToString(),
			killCount.ToString(),
			UnitySingleton<InGamePlayManager>.instance.GETCurrentInfinityWaveCount.ToString(),		
		};

		UnitySingleton<NetworkManager>.instance.Send("infinity_stage_end", keys, values, callBack);
	}

	/// <summary>
	/// Requests the friend lists with the caller's flag.
	/// </summary>
	public void UserFriendList(string flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.flag
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			flag
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_list", keys, values, callBack);
	}

	/// <summary>
	/// Requests the push-friend list with no extra fields.
	/// </summary>
	public void UserFriendPushList(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key)
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_push", keys, values, callBack);
	}

	/// <summary>
	/// Searches for a user by friend_idx.
	/// </summary>
	public void UserFriendSearch(string friend_idx, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.friend_idx
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			friend_idx
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_search", keys, values, callBack);
	}

	/// <summary>
	/// Sends a friend request to friend_idx; the reply is only logged and forwarded.
	/// </summary>
	public void UserFriendSend(string friend_idx, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.friend_idx
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			friend_idx
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_send", keys, values, callBack);
	}

	/// <summary>
	/// Accepts the friend request from friend_idx.
	/// </summary>
	public void UserFriendAccept(string friend_idx, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.friend_idx
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			friend_idx,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_accept", keys, values, callBack);
	}

	/// <summary>
	/// Deletes friend_idx with the caller's flag; the reply carries refreshed lists.
	/// </summary>
	public void UserFriendDel(string friend_idx, string flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.friend_idx,
			LANVAREX.NetworkDataKey.flag
		};
		
		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			friend_idx,
			flag
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_del", keys, values, callBack);
	}

	/// <summary>
	/// Claims the friend reward for friend_idx.
	/// </summary>
	public void UserFriendPrize(string friend_idx, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.friend_idx
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			friend_idx,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_friend_prize", keys, values, callBack);
	}

	/// <summary>
	/// Requests infinity-mode rankings with the caller's flag.
	/// </summary>
	public void UserInfinityRanking(string flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.flag
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			flag,
		};

		UnitySingleton<NetworkManager>.instance.Send("infinity_stage_ranking", keys, values, callBack);
	}

	/// <summary>
	/// Requests friend rankings for one stage; stage_idx is already a string here.
	/// </summary>
	public void UserRanking(string stage_idx, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.stage_idx,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			stage_idx
		};
		UnitySingleton<NetworkManager>.instance.Send("stage_friend_ranking", keys, values, callBack);
	}

	/// <summary>
	/// Buys a market product. The endpoint depends on marketItemType. Jewel, and any type without a
	/// case, send nothing, so callBack is not passed to Send for them.
	/// </summary>
	public void MarketBuyItem(LANVAREX.MarketyType marketItemType, string product_code, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.product_code,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		    product_code
		};

		switch(marketItemType)
		{
		case LANVAREX.MarketyType.Jewel:
			break;
		case LANVAREX.MarketyType.Money:
			UnitySingleton<NetworkManager>.instance.Send("market_buy_money", keys, values, callBack);
			break;
		case LANVAREX.MarketyType.Mandu:
			UnitySingleton<NetworkManager>.instance.Send("market_buy_coin", keys, values, callBack);
			break;
		case LANVAREX.MarketyType.UpStone:
			UnitySingleton<NetworkManager>.instance.Send("market_buy_upstone", keys, values, callBack);
			break;
		case LANVAREX.MarketyType.Character:
			UnitySingleton<NetworkManager>.instance.Send("market_buy_character", keys, values, callBack);
			break;
		}
	}

	/// <summary>
	/// Claims the social reward selected by flag.
	/// </summary>
	public void UserSnsReward(string flag, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.flag
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			flag
		};

		UnitySingleton<NetworkManager>.instance.Send("user_sns_reward", keys, values, callBack);
	}

	/// <summary>
	/// Asks the server to merge inventory stacks; the reply replaces the local inventory.
	/// </summary>
	public void UserInvenMerging(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_inven_merging", keys, values, callBack);
	}

	/// <summary>
	/// Starts a device move through user_devices_out. The reply goes to SetDeivceOtp.
	/// </summary>
	public void UserDeviceChange(Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_devices_out", keys, values, callBack);
	}

	/// <summary>
	/// Completes a device move with the new device id and tb_otp. No user_idx or session_key is
	/// sent.
	/// </summary>
	public void UserDeviceChangeCodeInput(string deivce_id, string tb_otp, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.devices_id,
			LANVAREX.NetworkDataKey.tb_otp,
		};

		var values = new string[] {
			deivce_id,
			tb_otp,
		};

		UnitySingleton<NetworkManager>.instance.Send("user_devices_in", keys, values, callBack);
	}

	/// <summary>
	/// Sends a store purchase for server-side checking. The receipt and signature strings are
	/// passed through unchanged.
	/// </summary>
	public void MarketBuyGooglePlaySore(string productCode, string receipt, string signature, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.product_code,
			LANVAREX.NetworkDataKey.receipt,
			LANVAREX.NetworkDataKey.signature,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		    productCode,
		    receipt,
		    signature
		};

		UnitySingleton<NetworkManager>.instance.Send("market_buy_google", keys, values, callBack);
	}

	/// <summary>
	/// Sends a store purchase with its receipt. isSandbox is encoded as "1" or "0".
	/// </summary>
	public void MarketBuyAppleStore(string productCode, string receipt, bool isSandbox, Action<string, string> callBack)
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.product_code,
			LANVAREX.NetworkDataKey.receipt,
		    LANVAREX.NetworkDataKey.is_sandbox
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		    productCode,
		    receipt,
		    isSandbox ? "1" : "0"
		};

		UnitySingleton<NetworkManager>.instance.Send("market_buy_apple", keys, values, callBack);
	}

	/// <summary>
	/// Reports tutorial completion through user_tutorial; the reply applies resources.
	/// </summary>
	public void TutorialClear(Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		};

		UnitySingleton<NetworkManager>.instance.Send("user_tutorial", keys, values, callBack);
	}

	/// <summary>
	/// Reports one daily quest as cleared by index.
	/// </summary>
	public void UserTodayQuestClear(string questIndex, Action<string, string> callBack) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			questIndex
		};

		UnitySingleton<NetworkManager>.instance.Send("user_day_quest_clear", keys, values, callBack);
	}

	/// <summary>
	/// Starts a minigame. The version value comes from the gameVersion pref, and callBack may be
	/// omitted.
	/// </summary>
	public void MiniGameStart(Action<string, string> callBack = null) 
	{
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
		    LANVAREX.NetworkDataKey.version,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
		    CustomPlayerPrefs.GetStringData(LANVAREX.DataKey.gameVersion),
		};

		UnitySingleton<NetworkManager>.instance.Send("minigame_start", keys, values, callBack);
	}


	/// <summary>
	/// Ends a minigame with the coin total. The index is whatever GetMiniGameIndex() returns, so
	/// the minigame_start reply needs to have been handled first.
	/// </summary>
	public void MiniGameEnd(int coin, Action<string, string> callBack = null) {
		var keys = new string[] {
			LANVAREX.NetworkDataKey.user_idx,
			LANVAREX.NetworkDataKey.session_key,
			LANVAREX.NetworkDataKey.index,
			LANVAREX.NetworkDataKey.coin,
		};

		var values = new string[] {
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx),
			CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key),
			UnitySingleton<NetworkTableHelper>.instance.GetMiniGameIndex(),
		    coin.ToString(),
		};

		UnitySingleton<NetworkManager>.instance.Send("minigame_end", keys, values, callBack);
	}


	/// <summary>
	/// Buys a booster set by product code through market_buy_booster_set.
	/// </summary>
	public void UserMultipleGacha(string product_code, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.product_code, product_code);

		UnitySingleton<NetworkManager>.instance.Send("market_buy_booster_set", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a free resurrection with only user_idx and session_key.
	/// </summary>
	public void AdsFreeStageResurrection(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		UnitySingleton<NetworkManager>.instance.Send("free_stage_resurrection", dicRoot, callBack);
	}

	/// <summary>
	/// Requests free coins with only user_idx and session_key.
	/// </summary>
	public void AdsFreeBuyCoin(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		UnitySingleton<NetworkManager>.instance.Send("free_buy_coin", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a free weapon level-up. weaponIdx is sent as a boxed int.
	/// </summary>
	public void AdsFreeWeaponLevelUp(int weaponIdx, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, weaponIdx);

		UnitySingleton<NetworkManager>.instance.Send("free_weapon_levelup", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a free armor level-up, sending armorIdx as a boxed int.
	/// </summary>
	public void AdsFreeArmorLevelUp(int armorIdx, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, armorIdx);

		UnitySingleton<NetworkManager>.instance.Send("free_armor_levelup", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a free card level-up, sending cardIdx as a boxed int.
	/// </summary>
	public void AdsFreeCardLevelUp(int cardIdx, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, cardIdx);

		UnitySingleton<NetworkManager>.instance.Send("free_card_levelup", dicRoot, callBack);
	}

	/// <summary>
	/// Requests a free booster with only user_idx and session_key.
	/// </summary>
	public void AdsFreeBuyBooster(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		UnitySingleton<NetworkManager>.instance.Send("free_buy_booster", dicRoot, callBack);
	}

	#region BossDungeon

	/// <summary>
	/// Starts an event dungeon. Guerrilla mode uses stage_day_start and Boss mode uses
	/// stage_boss_start; any other mode sends nothing.
	/// </summary>
	public void EventDungeonStart(string stage_idx, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.stage_idx, stage_idx);

		switch (UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Guerrilla:
			UnitySingleton<NetworkManager>.instance.Send("stage_day_start", dicRoot, callBack);
			break;
		case LANVAREX.GameMode.Boss:
			UnitySingleton<NetworkManager>.instance.Send("stage_boss_start", dicRoot, callBack);
			break;
		}

	}


	/// <summary>
	/// Reports an event dungeon result with every value already a string. The endpoint follows the
	/// same Guerrilla/Boss switch, and other modes send nothing.
	/// </summary>
	public void EventDungeonEnd(string index, string money, string score, string exp, string flag, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.index, index);
		dicRoot.Add(LANVAREX.NetworkDataKey.money, money);
		dicRoot.Add(LANVAREX.NetworkDataKey.score, score);
		dicRoot.Add(LANVAREX.NetworkDataKey.exp, exp);
		dicRoot.Add(LANVAREX.NetworkDataKey.flag, flag);

		switch (UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Guerrilla:
			UnitySingleton<NetworkManager>.instance.Send("stage_day_end", dicRoot, callBack);
			break;
		case LANVAREX.GameMode.Boss:
			UnitySingleton<NetworkManager>.instance.Send("stage_boss_end", dicRoot, callBack);
			break;
		}
	}

	/// <summary>
	/// Requests the event dungeon play count, choosing stage_day_count or stage_boss_count by game
	/// mode; other modes send nothing.
	/// </summary>
	public void EventDunGeonClearCount(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		switch (UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Guerrilla:
			UnitySingleton<NetworkManager>.instance.Send("stage_day_count", dicRoot, callBack);
			break;
		case LANVAREX.GameMode.Boss:
			UnitySingleton<NetworkManager>.instance.Send("stage_boss_count", dicRoot, callBack);
			break;
		}

		
	}

	#endregion

	#region Halloween

	/// <summary>
	/// Reports pumpkin points. game_mode is derived from DataManager's current mode: Normal 0,
	/// Infinity 1, Guerrilla 2, Boss 3. Any other mode keeps the initial 0, and both values are
	/// sent as boxed ints.
	/// </summary>
	public void HalloweenEventPumpkinAcquisition(LANVAREX.GameMode gameMode, int point, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		int mode = 0;
		switch (UnitySingleton<DataManager>.instance.GETGameMode)
		{
		case LANVAREX.GameMode.Normal:
			mode = 0;
			break;
		case LANVAREX.GameMode.Infinity:
			mode = 1;
			break;
		case LANVAREX.GameMode.Guerrilla:
			mode = 2;
			break;
		case LANVAREX.GameMode.Boss:
			mode = 3;
			break;
		}
		dicRoot.Add(LANVAREX.NetworkDataKey.game_mode, mode);
		dicRoot.Add(LANVAREX.NetworkDataKey.point, point);

		UnitySingleton<NetworkManager>.instance.Send("event_hallow_game", dicRoot, callBack);
	}

	/// <summary>
	/// Requests the player's pumpkin point total and prize log.
	/// </summary>
	public void HalloweenEventPumpkinInfo(Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));

		UnitySingleton<NetworkManager>.instance.Send("event_hallow_info", dicRoot, callBack);
	}

	/// <summary>
	/// Claims the prize numbered rewardNumber, which is sent as a boxed int under prize_no.
	/// </summary>
	public void HalloweenEventPumpkinPrize(int rewardNumber, Action<string, string> callBack) 
	{
		Dictionary<object, object> dicRoot = new Dictionary<object, object>();
		dicRoot.Clear();

		dicRoot.Add(LANVAREX.NetworkDataKey.user_idx, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.user_idx));
		dicRoot.Add(LANVAREX.NetworkDataKey.session_key, CustomPlayerPrefs.GetStringData(LANVAREX.NetworkDataKey.session_key));
		dicRoot.Add(LANVAREX.NetworkDataKey.prize_no, rewardNumber);

		UnitySingleton<NetworkManager>.instance.Send("event_hallow_prize", dicRoot, callBack);
	}
	#endregion
}
