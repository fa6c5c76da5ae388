/*
 * Sends game requests to the server one at a time and routes each reply to a handler registered
 * under the request's key. Send copies the caller's fields into a queued message. A repeating
 * 0.1-second timer dequeues one message whenever no request is in flight and starts a coroutine
 * that serializes the fields to JSON, AES-encrypts them and POSTs them to NetworkUrl.IpAddress
 * plus the key plus ".php". The reply is decrypted, parsed into a base packet and passed with the
 * caller's callback to CommandManager, whose handlers Init registers and GameExit removes. After a
 * transport error or a failure code, the request is kept so that a retry or a popup can send it
 * again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANVAREX;

public class NetworkManager : UnitySingleton<NetworkManager>
{ 
    #region Variables
    /// <summary>
    /// One queued request. The url is only the key: it becomes part of the endpoint path and is
    /// also the CommandManager lookup key. The table is a private copy of the fields, and the
    /// callback is handed to the command.
    /// </summary>
    private struct NetworkMessageInfo
    {
        public string url;
        public Hashtable sendPacket;
        public Action<string, string> callBack;

        public NetworkMessageInfo(string netUrl, Hashtable netSendPacket, Action<string, string> netCallBack)
        {
            url = netUrl;
            sendPacket = netSendPacket;
            callBack = netCallBack;
        }
    }

    /// <summary>
    /// Holds the last request that hit a transport error or a RET_FAIL reply. NetworkErrorOk and
    /// NoticePanelClose resend it unchanged through SendMessage, outside the queue.
    /// </summary>
    private struct NetworkErrorPreMessageInfo
    {
        public string networkErrorPreSendKey;
        public Hashtable networkErrorPreInfo;
        public Action<string, string> networkErrorPreCallBack;
        public NetworkErrorPreMessageInfo(string preSendKey, Hashtable PreHashInfo, Action<string, string> preCallBack)
        {
            networkErrorPreSendKey = preSendKey;
            networkErrorPreInfo = PreHashInfo;
            networkErrorPreCallBack = preCallBack;
        }
    }

    NetworkErrorPreMessageInfo networkErrorPreMessageInfo;
    /// <summary>
    /// Requests wait here in FIFO order. NetworkMessageContainer removes them one at a time, and a
    /// transport error empties the whole queue.
    /// </summary>
    Queue<NetworkMessageInfo> networkMessageQueue = new Queue<NetworkMessageInfo>();
    /// <summary>
    /// Scratch table that both Send overloads reuse and clear on every call. SetNetMessageInfo must
    /// therefore copy it before queuing, or queued messages would see later edits.
    /// </summary>
    Hashtable packet = new Hashtable();

    /// <summary>
    /// Set by the first transport error in a row, so only that error is retried automatically.
    /// Later errors show a retry/quit popup instead. Any received response resets it.
    /// </summary>
    bool isErrorOccured = false;
    bool isConnecting = false;
    /// <summary>
    /// Busy gate for the dispatcher. It is true from dequeue until SendPOST finishes, so at most
    /// one queued request is posted at a time.
    /// </summary>
    bool isQueueCalcState = false;

    /// <summary>
    /// Set false just before each POST and true only once a response arrives. SendPOST reads it at
    /// the end to decide whether to hide the loading panel.
    /// </summary>
    public bool IsConnecting 
    {
        get { return isConnecting; }
        set { isConnecting = value;  }
    }        

    /// <summary>
    /// Read-only view of the busy gate for other classes. The private setter discards its value.
    /// </summary>
    public bool IsQueueCalcState
    {
        private set { }
        get { return isQueueCalcState; }
    }
                
    #endregion Variables


    #region Extend Functions
    /// <summary>
    /// Recreates the scratch table if it is missing, empties it, and clears the error streak each
    /// time the component is enabled.
    /// </summary>
    void OnEnable()
    {
        if (packet == null)
            packet = new Hashtable();

        packet.Clear();
        isErrorOccured = false;
    }

    /// <summary>
    /// Cancels any earlier timer before starting a new one, so only one repeating dispatcher runs
    /// even if AwakeInit runs again.
    /// </summary>
    protected override void AwakeInit()
    {
        base.AwakeInit();

        if (IsInvoking("NetworkMessageContainer"))
            CancelInvoke("NetworkMessageContainer");

        // The first tick comes after 0.1 s and then one every 0.1 s. Each tick starts at most one
        // request, and only while the gate is open.
        InvokeRepeating("NetworkMessageContainer", 0.1f, 0.1f);
    }

    /// <summary>
    /// Maps each request key to the handler that parses its reply. A key passed to Send has to
    /// match a key registered here, because SendPOST dispatches by that string.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        
        Singleton<CommandManager>.instance.Add("user_chk", new NetworkTableController.user_chk_command());
        Singleton<CommandManager>.instance.Add("user_join", new NetworkTableController.user_join_command());
        Singleton<CommandManager>.instance.Add("user_login", new NetworkTableController.user_login_command());
        Singleton<CommandManager>.instance.Add("user_out", new NetworkTableController.user_out_command());
        Singleton<CommandManager>.instance.Add("user_charge_coin", new NetworkTableController.user_charge_coin_command());
        Singleton<CommandManager>.instance.Add("user_inven_list", new NetworkTableController.user_inven_list_command());
        Singleton<CommandManager>.instance.Add("stage_start", new NetworkTableController.stage_start_command());
        Singleton<CommandManager>.instance.Add("stage_end", new NetworkTableController.stage_end_command());
        Singleton<CommandManager>.instance.Add("infinity_stage_start", new NetworkTableController.infinity_stage_start_command());
        Singleton<CommandManager>.instance.Add("infinity_stage_end", new NetworkTableController.infinity_stage_end_command());
        Singleton<CommandManager>.instance.Add("user_message_list", new NetworkTableController.user_message_list_command());
        Singleton<CommandManager>.instance.Add("user_msg_booster", new NetworkTableController.user_msg_booster_command());
        Singleton<CommandManager>.instance.Add("user_msg_get", new NetworkTableController.user_message_get_command());
        

        // One handler instance serves the weapon, armor and card equip keys. The sell, levelup and
        // create groups below share instances the same way.
        NetworkTableController.equipment_equipped_command equipEquip = new NetworkTableController.equipment_equipped_command();
        Singleton<CommandManager>.instance.Add("weapon_equip", equipEquip);
        Singleton<CommandManager>.instance.Add("armor_equip", equipEquip);
        Singleton<CommandManager>.instance.Add("card_equip", equipEquip);

        NetworkTableController.equipment_sell_command equipUnEquip = new NetworkTableController.equipment_sell_command();
        Singleton<CommandManager>.instance.Add("weapon_sell", equipUnEquip);
        Singleton<CommandManager>.instance.Add("armor_sell", equipUnEquip);
        Singleton<CommandManager>.instance.Add("card_sell", equipUnEquip);

        NetworkTableController.equipment_levelup_command equipLevelUp = new NetworkTableController.equipment_levelup_command();
        Singleton<CommandManager>.instance.Add("weapon_levelup", equipLevelUp);
        Singleton<CommandManager>.instance.Add("armor_levelup", equipLevelUp);
        Singleton<CommandManager>.instance.Add("card_levelup", equipLevelUp);

        Singleton<CommandManager>.instance.Add("user_inven_sell", new NetworkTableController.user_inven_sell_command());
        Singleton<CommandManager>.instance.Add("user_inven_plus", new NetworkTableController.user_inven_plus_command());
        Singleton<CommandManager>.instance.Add("user_character_change", new NetworkTableController.user_character_change_command());

        NetworkTableController.user_equip_create_command equipCreate = new NetworkTableController.user_equip_create_command();
        Singleton<CommandManager>.instance.Add("weapon_create", equipCreate);
        Singleton<CommandManager>.instance.Add("armor_create", equipCreate);

        Singleton<CommandManager>.instance.Add("market_buy_booster", new NetworkTableController.market_buy_booster_command());
        Singleton<CommandManager>.instance.Add("market_buy_money", new NetworkTableController.market_buy_money_command());
        Singleton<CommandManager>.instance.Add("market_buy_coin", new NetworkTableController.market_buy_coin_command());
        Singleton<CommandManager>.instance.Add("market_buy_upstone", new NetworkTableController.market_buy_upstone_command());

        // Resurrection and infinity-stage restart share one handler instance.
        NetworkTableController.stage_resurrection_command stageResurrection = new NetworkTableController.stage_resurrection_command();
        Singleton<CommandManager>.instance.Add("stage_resurrection", stageResurrection);
        Singleton<CommandManager>.instance.Add("infinity_stage_restart", stageResurrection);

        Singleton<CommandManager>.instance.Add("market_buy_character", new NetworkTableController.markey_buy_character_command());
        Singleton<CommandManager>.instance.Add("market_buy_service", new NetworkTableController.markey_buy_service_command());
        Singleton<CommandManager>.instance.Add("quest_prize", new NetworkTableController.quest_prize_command());

        Singleton<CommandManager>.instance.Add("card_evol", new NetworkTableController.card_evol_command());
        
        Singleton<CommandManager>.instance.Add("user_friend_list", new NetworkTableController.user_friend_list_command());
        Singleton<CommandManager>.instance.Add("user_friend_push", new NetworkTableController.user_friend_push_command());
        Singleton<CommandManager>.instance.Add("user_friend_search", new NetworkTableController.user_friend_search_command());
        Singleton<CommandManager>.instance.Add("user_friend_send", new NetworkTableController.user_friend_send_command());
        Singleton<CommandManager>.instance.Add("user_friend_accept", new NetworkTableController.user_friend_accept_command());
        Singleton<CommandManager>.instance.Add("user_friend_del", new NetworkTableController.user_friend_del_command());
        Singleton<CommandManager>.instance.Add("user_friend_prize", new NetworkTableController.user_friend_prize_command());

        Singleton<CommandManager>.instance.Add("stage_friend_ranking", new NetworkTableController.stage_friend_ranking_command());
        Singleton<CommandManager>.instance.Add("user_sns_reward", new NetworkTableController.user_sns_reward_command());
        Singleton<CommandManager>.instance.Add("user_inven_merging", new NetworkTableController.user_inven_merging_command());
        Singleton<CommandManager>.instance.Add("user_devices_out", new NetworkTableController.user_devices_out_command());
        Singleton<CommandManager>.instance.Add("user_devices_in", new NetworkTableController.user_devices_In_command());
        Singleton<CommandManager>.instance.Add("market_buy_google", new NetworkTableController.market_buy_google_command());
        Singleton<CommandManager>.instance.Add("market_buy_apple", new NetworkTableController.market_buy_apple_command());
        Singleton<CommandManager>.instance.Add("user_tutorial", new NetworkTableController.user_tutorial_command());

        Singleton<CommandManager>.instance.Add("user_day_quest_clear", new NetworkTableController.user_day_quest_clear_command());

        Singleton<CommandManager>.instance.Add("minigame_start", new NetworkTableController.minigame_start_command());
        Singleton<CommandManager>.instance.Add("minigame_end", new NetworkTableController.minigame_end_command()); 
        Singleton<CommandManager>.instance.Add("infinity_stage_ranking", new NetworkTableController.infinity_stage_ranking_command());

        Singleton<CommandManager>.instance.Add("market_buy_booster_set", new NetworkTableController.market_buy_booster_set_command());

        Singleton<CommandManager>.instance.Add("free_stage_resurrection", new NetworkTableController.free_stage_resurrection_command());        
		Singleton<CommandManager>.instance.Add("free_buy_coin", new NetworkTableController.free_buy_coin_command());
		Singleton<CommandManager>.instance.Add("free_weapon_levelup", new NetworkTableController.free_weapon_levelup_command());
		Singleton<CommandManager>.instance.Add("free_armor_levelup", new NetworkTableController.free_armor_levelup_command());
		Singleton<CommandManager>.instance.Add("free_card_levelup", new NetworkTableController.free_card_levelup_command());
		Singleton<CommandManager>.instance.Add("free_buy_booster", new NetworkTableController.free_buy_booster_command());

        // The day and boss variants each get their own new instance of the same handler type.
        Singleton<CommandManager>.instance.Add("stage_day_start", new NetworkTableController.stage_eventdungeon_start_command());
        Singleton<CommandManager>.instance.Add("stage_boss_start", new NetworkTableController.stage_eventdungeon_start_command());
        Singleton<CommandManager>.instance.Add("stage_day_end", new NetworkTableController.stage_eventdungeon_end_command());
        Singleton<CommandManager>.instance.Add("stage_boss_end", new NetworkTableController.stage_eventdungeon_end_command());

        Singleton<CommandManager>.instance.Add("stage_day_count", new NetworkTableController.stage_eventdungeon_count_command());
        Singleton<CommandManager>.instance.Add("stage_boss_count", new NetworkTableController.stage_eventdungeon_count_command());
        
        Singleton<CommandManager>.instance.Add("event_hallow_game", new NetworkTableController.event_hallow_game_command());
        Singleton<CommandManager>.instance.Add("event_hallow_info", new NetworkTableController.event_hallow_info_command());
        Singleton<CommandManager>.instance.Add("event_hallow_prize", new NetworkTableController.event_hallow_prize_command());
    }

    /// <summary>
    /// Copies the dictionary into the scratch table, then queues a snapshot of it. The request is
    /// only posted later, on a timer tick.
    /// </summary>
    public void Send(string url, Dictionary<object, object> sendPacket, Action<string, string> callBack)
    {
        packet.Clear();
        foreach (KeyValuePair<object, object> enumData in sendPacket)
        {
            packet.Add(enumData.Key, enumData.Value);
        }            
        
        SetNetMessageInfo(url, packet, callBack);
    }

    /// <summary>
    /// Pairs keys[i] with values[i]. The values array must be at least as long as the keys array. A
    /// repeated or null key makes Hashtable.Add throw, and then nothing is queued.
    /// </summary>
    public void Send(string url, string[] sendPacketKeys, string[] sendPacketValues, Action<string, string> callBack)
    {
        packet.Clear();
        for (int i = 0; i < sendPacketKeys.Length; i++)
            packet.Add(sendPacketKeys[i], sendPacketValues[i]);
        
        SetNetMessageInfo(url, packet, callBack);
    }

    /// <summary>
    /// new Hashtable(sendPacket) copies the entries. This is what keeps the queued message apart
    /// from the reused scratch table.
    /// </summary>
    void SetNetMessageInfo(string url, Hashtable sendPacket, Action<string, string> callBack)
    {
        NetworkMessageInfo netMessage = new NetworkMessageInfo(url, new Hashtable(sendPacket), callBack);
        networkMessageQueue.Enqueue(netMessage);
    }


    /// <summary>
    /// Timer tick. It returns at once while a request is in flight, otherwise it dequeues the
    /// oldest message and starts its POST.
    /// </summary>
    void NetworkMessageContainer()
    {
        if (isQueueCalcState)
            return;

        if (networkMessageQueue != null && networkMessageQueue.Count > 0)
        {
            // The gate is closed before the coroutine starts, so the next 0.1-second tick cannot
            // start a second request.
            isQueueCalcState = true;

            NetworkMessageInfo netMessage = networkMessageQueue.Dequeue();
            SendMessage(netMessage.url, netMessage.sendPacket, netMessage.callBack);
        }
    }

    /// <summary>
    /// Builds the endpoint from the server base, the key and ".php". With key "user_login" the path
    /// ends in "user_login.php". The key is also passed on alone for the handler lookup.
    /// </summary>
    void SendMessage(string url, Hashtable packetInfo, Action<string, string> callBack)
    {        
        StartCoroutine(SendPOST(url, string.Format("{0}{1}{2}", NetworkUrl.IpAddress, url, ".php"), packetInfo, callBack));
    }

    /// <summary>
    /// Runs one request to completion over several frames: show loading, encrypt and post, wait,
    /// then either handle the error or decode and dispatch the reply. It reopens the busy gate at
    /// the end of the success path. The error path reopens it earlier, before its 6-second wait.
    /// </summary>
    IEnumerator SendPOST(string sendKey, string url, Hashtable packetInfo, Action<string, string> callBack)
    {
        // The two store-purchase keys show the small loading panel with its label turned on. Every
        // other key shows the panel without touching the label.
        if (sendKey == "market_buy_apple" || sendKey == "market_buy_google")
        {
            UILittleLoadingPanel littleLoadingPanel = ((UnityEngine.Component)UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false)).GetComponent<UILittleLoadingPanel>();
            littleLoadingPanel.SetLabelActivate(true);            
        }
        else
            UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.LITTLE_LOADING_PANEL, false);
        
        // The fields become JSON and then an AES-encrypted string. That string is the only thing
        // sent.
        string json_data = XJsonHelper.Serialize(packetInfo);
        Debug.Log("Send Url is = " + url);
        Debug.Log("Send Key is = " + sendKey);
        Debug.Log("Send Data is = " + json_data);

        string encryptedData = EDCrypt.EncryptedAES(json_data);

        WWWForm form = new WWWForm();
        // The server receives the ciphertext in one form field named json_data.
        form.AddField("json_data", encryptedData);

        IsConnecting = false;
        WWW www = new WWW(url, form);

        while (!www.isDone)
            yield return null;

        if (!www.isDone || !string.IsNullOrEmpty(www.error))
        {
            // A transport error drops every request still waiting in the queue. Their callbacks
            // never run.
            networkMessageQueue.Clear();

            // The gate reopens before the 6-second wait. Requests sent during the wait can
            // therefore be dispatched while the failed one is still waiting.
            isQueueCalcState = false;
            Debug.LogError(string.Format("www error is\n{0}", www.error));
            // Waits 6 seconds before the retry or the popup.
            yield return new WaitForSeconds(6f);
            
            // Stores the failed request so it can be sent again as it was.
            networkErrorPreMessageInfo.networkErrorPreSendKey = sendKey;
            networkErrorPreMessageInfo.networkErrorPreInfo = packetInfo;
            networkErrorPreMessageInfo.networkErrorPreCallBack = callBack;

            // First error in a row: resend at once without asking the player. If the resend also
            // fails, the flag is still set, so the popup branch runs.
            if (!isErrorOccured)
            {
                isErrorOccured = true;
            	NetworkErrorOk(null);
            }
            else
            {
            	// Second or later error in a row: a two-button popup whose OK resends and whose
            	// Cancel quits. The numeric arguments select its text. The loading panel is hidden
            	// so the popup can take input.
            	UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.DOUBLE, NetworkErrorOk, NetworkErrorCancel, 10, 11);
            	UnitySingleton<UIManager>.instance.LoadingPanelHide();
            }
            IsConnecting = false;
        }
        else
        {
            // A response arrived, so the error streak ends and the next transport error is retried
            // silently again.
            isErrorOccured = false;
            string wwwText = www.text;
            Debug.Log("Recv Data is = " + wwwText);
            // UtilManager.SubGap processes the raw text before it is AES-decrypted.
            wwwText = UtilManager.SubGap(wwwText);
            
            string decryptedText = EDCrypt.DecryptedAES(wwwText);

            // Only the common base shape is parsed here. The command registered for the key reads
            // the rest of the reply.
            NetworkPacketProtocol.json_recv_base recv_result = XJsonHelper.Deserialize<NetworkPacketProtocol.json_recv_base>(decryptedText);

            if (recv_result != null)
            {
                Debug.Log("recv_result.ret_code is = " + recv_result.ret_code);
                Debug.Log("recv_result.data is = " + recv_result.data);

                // Any ret_code containing RET_FAIL counts as a failure. The request is stored so
                // that the maintenance notice can send it again when closed.
                if (recv_result.ret_code == "RET_FAIL" || recv_result.ret_code.Contains("RET_FAIL"))
                {
                    networkErrorPreMessageInfo.networkErrorPreSendKey = sendKey;
                    networkErrorPreMessageInfo.networkErrorPreInfo = packetInfo;
                    networkErrorPreMessageInfo.networkErrorPreCallBack = callBack;

                    NetworkFaildAction(recv_result.data);
                }

                // A maintenance reply is never passed to a command, so the caller's callback does
                // not run and the popup handles it. Other failures, E_INVALID_SESSION included,
                // still reach the command after the popup is shown.
                if (recv_result.data != "E_SERVER_MAINTENANCE")
                    Singleton<CommandManager>.instance.Excute(sendKey, recv_result, callBack);
            }
            else
            {
                Debug.LogError("network error is = " + decryptedText);
                Debug.LogError("network error is = " + wwwText);
            }

            // Marks that a response was received, whether or not it parsed, so the loading panel
            // is hidden below.
            IsConnecting = true;
        }
    
        // On the transport-error path IsConnecting is false, so the panel is not hidden here. It
        // is hidden by the popup branch or reshown by the retry's own POST.
        if (IsConnecting)
            UnitySingleton<UIManager>.instance.LoadingPanelHide();
        
        // Reopens the gate, so the next tick can send the next queued request.
        isQueueCalcState = false;
    }

    /// <summary>
    /// Shows a popup for the two server codes handled here. Any other failure code shows nothing
    /// here and is left to the command.
    /// </summary>
    void NetworkFaildAction(string result)
    {
        if (result == "E_INVALID_SESSION")
        {
            // Saves a flag in CustomPlayerPrefs before the popup. Its OK button quits the
            // application.
            CustomPlayerPrefs.SetBool(DataKey.invalidSessionError, true);
            UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, InvalideSessionErrorOk, null, 10, 12);
        }
        else if (result == "E_SERVER_MAINTENANCE")
        {
            // On the title screen, OK opens the maintenance notice, and closing it resends the
            // stored request. On any other screen, OK raises the next-intro UI action.
            if (UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_TITLE)
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, MaintenanceTitleOk, null, 13, 14);
            else
                UnitySingleton<PopupController>.instance.ShowPopupFromTitle(POPUP_BUTTON_TYPE.SINGLE, MaintenanceNoTitleOk, null, 13, 14);
        }     
    }

    /// <summary>
    /// Callback for closing the maintenance notice. It sends the stored request again directly,
    /// without going through the queue.
    /// </summary>
    void NoticePanelClose()
    {
        SendMessage(networkErrorPreMessageInfo.networkErrorPreSendKey, networkErrorPreMessageInfo.networkErrorPreInfo, networkErrorPreMessageInfo.networkErrorPreCallBack);
    }

    void InvalideSessionErrorOk(GameObject go)
    {
        Application.Quit();
    }

    void MaintenanceTitleOk(GameObject go)
    {
        // The panel is cast to UINoticePanel. The web view opens only if both the panel and the
        // cast succeed.
        UIPanelBase panel = UnitySingleton<UIManager>.instance.ShowPanel(UI_PANEL.NOTICE_PANEL, false);

        if (panel)
        {
            UINoticePanel noticePanel = panel as UINoticePanel;

            if (noticePanel)
                noticePanel.ShowWebView(UINoticePanel.NoticeWindowType.Notice_Maintenance, NetworkEventUrl.AndroidNoticeUrl, NoticePanelClose, null);
        }
    }

    void MaintenanceNoTitleOk(GameObject go)
    {
        UnitySingleton<UIStateManager>.instance.ActionEvent(UIStateManager.UI_ACTION.ACTION_NEXT_INTRO);
    }

    /// <summary>
    /// Retry action, used both by the automatic first retry and by the popup's OK. It starts a new
    /// POST of the stored request outside the queue.
    /// </summary>
    void NetworkErrorOk(GameObject go)
    {
        SendMessage(networkErrorPreMessageInfo.networkErrorPreSendKey, networkErrorPreMessageInfo.networkErrorPreInfo, networkErrorPreMessageInfo.networkErrorPreCallBack);
    }

    void NetworkErrorCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// Unregisters command keys, drops the queued requests, stops the dispatch timer and stops
    /// every running POST coroutine. An in-flight request is abandoned, and its callback never
    /// runs.
    /// </summary>
    void GameExit()
    {
        Singleton<CommandManager>.instance.Remove("user_chk");
        Singleton<CommandManager>.instance.Remove("user_join");
        Singleton<CommandManager>.instance.Remove("user_login");
        Singleton<CommandManager>.instance.Remove("user_out");
        Singleton<CommandManager>.instance.Remove("user_charge_coin");
        Singleton<CommandManager>.instance.Remove("user_inven_list");
        Singleton<CommandManager>.instance.Remove("stage_start");
        Singleton<CommandManager>.instance.Remove("stage_end");
        Singleton<CommandManager>.instance.Remove("infinity_stage_start");
        Singleton<CommandManager>.instance.Remove("infinity_stage_end");
        Singleton<CommandManager>.instance.Remove("user_message_list");
        Singleton<CommandManager>.instance.Remove("user_msg_get");
        Singleton<CommandManager>.instance.Remove("user_msg_booster");
        
        Singleton<CommandManager>.instance.Remove("weapon_equip");
        Singleton<CommandManager>.instance.Remove("weapon_sell");
        Singleton<CommandManager>.instance.Remove("weapon_levelup");

        Singleton<CommandManager>.instance.Remove("card_equip");
        Singleton<CommandManager>.instance.Remove("card_sell");
        Singleton<CommandManager>.instance.Remove("card_levelup");

        Singleton<CommandManager>.instance.Remove("armor_equip");
        Singleton<CommandManager>.instance.Remove("armor_sell");
        Singleton<CommandManager>.instance.Remove("armor_levelup");

        Singleton<CommandManager>.instance.Remove("user_inven_sell");
        Singleton<CommandManager>.instance.Remove("user_inven_plus");
        Singleton<CommandManager>.instance.Remove("user_character_change");

        Singleton<CommandManager>.instance.Remove("weapon_create");
        Singleton<CommandManager>.instance.Remove("armor_create");

        Singleton<CommandManager>.instance.Remove("market_buy_booster");        
        Singleton<CommandManager>.instance.Remove("stage_resurrection");
        Singleton<CommandManager>.instance.Remove("infinity_stage_restart");
        
        Singleton<CommandManager>.instance.Remove("market_buy_character");
        Singleton<CommandManager>.instance.Remove("market_buy_service");
        Singleton<CommandManager>.instance.Remove("market_buy_money");
        Singleton<CommandManager>.instance.Remove("market_buy_coin");
        Singleton<CommandManager>.instance.Remove("market_buy_upstone");

        Singleton<CommandManager>.instance.Remove("quest_prize");

        Singleton<CommandManager>.instance.Remove("card_evol");

        Singleton<CommandManager>.instance.Remove("user_friend_list");
        Singleton<CommandManager>.instance.Remove("user_friend_push"); 
        Singleton<CommandManager>.instance.Remove("user_friend_search"); 
        Singleton<CommandManager>.instance.Remove("user_friend_send"); 
        Singleton<CommandManager>.instance.Remove("user_friend_accept"); 
        Singleton<CommandManager>.instance.Remove("user_friend_del"); 
        Singleton<CommandManager>.instance.Remove("user_friend_prize");

        Singleton<CommandManager>.instance.Remove("stage_friend_ranking");
        Singleton<CommandManager>.instance.Remove("user_sns_reward");
        Singleton<CommandManager>.instance.Remove("user_inven_merging");
        Singleton<CommandManager>.instance.Remove("user_devices_out");
        Singleton<CommandManager>.instance.Remove("user_devices_in");
        Singleton<CommandManager>.instance.Remove("market_buy_google");
        Singleton<CommandManager>.instance.Remove("market_buy_apple");
        Singleton<CommandManager>.instance.Remove("user_tutorial");
        Singleton<CommandManager>.instance.Remove("user_tutorial");

        Singleton<CommandManager>.instance.Remove("user_day_quest_clear");

        Singleton<CommandManager>.instance.Remove("market_buy_booster_set");
        
        Singleton<CommandManager>.instance.Remove("stage_day_start");
        Singleton<CommandManager>.instance.Remove("stage_day_end");

        Singleton<CommandManager>.instance.Remove("stage_day_count");
        Singleton<CommandManager>.instance.Remove("stage_boss_count");

        // The queue is cleared before the timer is cancelled. This tick-free order means nothing
        // left in the queue can be dispatched afterwards.
        if (networkMessageQueue != null)
            networkMessageQueue.Clear();

        if (IsInvoking("NetworkMessageContainer"))
            CancelInvoke("NetworkMessageContainer");

        // Stops any request coroutine that is still waiting, so no reply is handled after
        // shutdown.
        StopAllCoroutines();
    }    

    public override void OnApplicationPause()
    {
        base.OnApplicationPause();
    }

    /// <summary>
    /// Tears down before the base shutdown runs.
    /// </summary>
    public override void OnApplicationQuit()
    {
        GameExit();

        base.OnApplicationQuit();
    }

    /// <summary>
    /// GameExit also runs on destroy, so quitting the application can run it twice, once from each
    /// path.
    /// </summary>
    protected override void OnDestroy()
    {
        GameExit();

        base.OnDestroy();
    }
    #endregion Extend Functions
}
