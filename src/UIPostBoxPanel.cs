/*
 * Shows the mailbox list and claims rewards from it. A command registered under postBoxListFlush
 * lets other code reload the list; each reload destroys the old rows, clears the id-to-row table
 * and builds one row per message from the network helper. Claiming one row removes it from the
 * table and the helper. Claiming all sends up to five non-ticket message ids, then clears the
 * grid, flushes the lobby and reloads the list once the flush completes. Disabling the panel
 * requests the inventory list so the inventory and lobby new marks refresh.
 */
using UnityEngine;
using LANVAREX;
using System.Collections.Generic;

public class PostBoxMsgListFlushCommand : Command
{
	private UIPostBoxPanel postBoxPanel = null;

	public PostBoxMsgListFlushCommand(UIPostBoxPanel postboxPanel)
	{
		if (postboxPanel != null)
		{
			this.postBoxPanel = postboxPanel;
		}
	}

	/// <summary>
	/// Runs the panel's message-list request before the base command logic.
	/// </summary>
	public override bool Excute()
	{
		postBoxPanel.UserMessageList();

		return base.Excute();
	}
}

/// <summary>
/// 우편함 팝업
/// </summary>
public class UIPostBoxPanel : UIPanelBase 
{
    /// <summary>
    /// Upper bound on message ids sent in one claim-all request; msgs is sized to it.
    /// </summary>
    private const int maxSendAmount = 5;
    public static string postBoxListFlush = "postBoxListFlush";

	public GameObject close = null;
	public GameObject allRewardGetButton = null;
    public GameObject postBoxItem = null;
    public UIGrid postBoxGrid = null;
    public UILabel title = null;
    public UILabel allGet = null;

	private Dictionary<string, GameObject> msgItemTable = new Dictionary<string, GameObject>();
	/// <summary>
	/// Fixed five-slot id array that is sent whole; slots not filled in a claim hold empty strings.
	/// </summary>
	private string[] msgs = new string[maxSendAmount];
	private List<string> sendMsgs = new List<string>();
	private int sendMsgCount = 0;


    void OnEnable()
    {
        UnitySingleton<DataManager>.instance.SetText(title, 13000247);
        UnitySingleton<DataManager>.instance.SetText(allGet, 13000248);
    }

    void OnDisable()
    {
        Singleton<NetworkTableController>.instance.UserInventoryList(InvenListCallBack);  
    }

    void InvenListCallBack(string ret_cdoe, string data)
    {
        if (ret_cdoe == "RET_OK")
        {
            UnitySingleton<NewMarkController>.instance.SetNewMarkKey(
                NewMarkController.NewMarkInventoryInfo.InventoryNew, true);

            Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyNewMarkFlush);
        }
    }

    /// <summary>
    /// Popup close event.
    /// </summary>
    /// <param name="go">Go.</param>
    protected override void PopupClose(GameObject go)
	{
	}

	/// <summary>
	/// Awakes the init.
	/// </summary>
	public override void Awake_Init()
	{
        // Set before base.Awake_Init runs, so the flag is already true during it.
        isPopUpPanel = true;

		base.Awake_Init();

        // Opening the mailbox clears the saved new-message flag.
        CustomPlayerPrefs.SetBool(LANVAREX.DataKey.MsgNew, false);

		UIEventListener.Get(close).onClick = CloseButtonClick;

		UIEventListener.Get(allRewardGetButton).onClick = AllRewardGetButtonClick;

		if (msgItemTable == null)
		{
			msgItemTable = new Dictionary<string, GameObject>();
		}

		msgItemTable.Clear();

		UserMessageList();
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		base.Init();

		// Registered here and removed in OnDestroy, so the key is kept only while this panel
		// lives.
		Singleton<CommandManager>.instance.Add(postBoxListFlush, new PostBoxMsgListFlushCommand(this));
	}

	/// <summary>
	/// Users the message list.
	/// </summary>
	public void UserMessageList()
	{
		Singleton<NetworkTableController>.instance.UserMessageList(UserMessageListCallBack);
	}

    /// <summary>
    /// Users the message list callback.
    /// </summary>
    /// <param name="ret_code">Ret_code.</param>
    /// <param name="data">Data.</param>
    void UserMessageListCallBack(string ret_code, string data)
    {
        if (ret_code == "RET_OK")
        {
            // The table is cleared before rebuilding so Add does not throw on an id that was
            // already in it; the old list items are destroyed so they are not shown twice.
            for (int c = 0; c < postBoxGrid.transform.childCount; c++)
            {
                Destroy(postBoxGrid.transform.GetChild(c).gameObject);
            }

            msgItemTable.Clear ();

            for (int i = 0; i < UnitySingleton<NetworkTableHelper>.instance.GetMessages().Count; i++)
            {
                NetworkPacketProtocol.CMessageList _msg = UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i];

                if (_msg != null)
                {
                    GameObject _item = UnitySingleton<ResourceManager>.instance.LoadPrefap(postBoxItem, postBoxGrid.gameObject, Vector3.zero, Vector3.zero);
                    // The row index is appended to the prefab instance name.
                    _item.name += i;

                    // Add needs a distinct msg_idx for each message in one list; a repeated id
                    // throws.
                    msgItemTable.Add(_msg.msg_idx, _item);
                    // Each row gets PostOneMessageItemSort as its callback, which receives that
                    // row's message id.
                    msgItemTable[_msg.msg_idx].GetComponent<PostBoxItem>().SetItem(_msg.msg_idx, System.Convert.ToInt32(_msg.inven_type), _msg.subject, _msg.end_date, _msg.amount, PostOneMessageItemSort);
                }
            }

			postBoxGrid.repositionNow = true;
        }
        else if (data == "E_NOT_MSG")
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NetMessageOk, null, 0, 13000108);
            return;
        }
    }

	private void PostMessageItemSort()
	{
		int _count = postBoxGrid.transform.childCount;

		for (int i = 0; i < _count; i++)
		{
			// Destroy takes effect at the end of the frame, so childCount and the GetChild indexes
			// stay valid during the loop.
			Destroy(postBoxGrid.transform.GetChild(i).gameObject);
		}

		msgItemTable.Clear();

		// The list is reloaded only after the lobby flush calls LobbyPanelFlushComplete.
		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelFlush, LobbyPanelFlushComplete);
	}

	private void PostOneMessageItemSort(string itemIndex)
	{
		string _deleteTableKey = string.Empty;

		// Looks for the key equal to itemIndex. When none matches, the table is left unchanged,
		// but the helper removal and the flushes still run.
		foreach (string key in msgItemTable.Keys)
		{
			if (key == itemIndex)
			{
				_deleteTableKey = key;
			}
		}

		if (_deleteTableKey != string.Empty)
		{
			msgItemTable.Remove(_deleteTableKey);
		}

		UnitySingleton<NetworkTableHelper>.instance.SetMessageItemRemove(itemIndex);

		postBoxGrid.repositionNow = true;

		Singleton<CommandManager>.instance.Excute(UILobbyPanelNew.lobbyPanelFlush);
	}

	private void LobbyPanelFlushComplete()
	{
		Singleton<NetworkTableController>.instance.UserMessageList(UserMessageListCallBack);
	}

	private void NetMessageOk(GameObject go)
	{
	}

	private void CloseButtonClick(GameObject go)
	{
        UnitySingleton<UIManager>.instance.HidePanel(UI_PANEL.POSTBOX_PANEL);
	}

	private void AllRewardGetButtonClick(GameObject go)
	{
		sendMsgs.Clear();
		sendMsgCount = 0;

		for(int i = 0; i < msgs.Length; i++)
		{
			msgs[i] = string.Empty;
		}

		for (int i = 0; i < UnitySingleton<NetworkTableHelper>.instance.GetMessages().Count; i++)
		{
			NetworkPacketProtocol.CMessageList _msg = UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i];

			if (_msg != null)
			{
				int _type = System.Convert.ToInt32(_msg.inven_type);

				InventoryType invenType = (InventoryType)_type;

				// Card and stuff ticket messages are left out of claim-all.
				if (invenType != InventoryType.B_CARD_TICKET &&
					invenType != InventoryType.S_CARD_TICKET &&
					invenType != InventoryType.B_STUFF_TICKET &&
					invenType != InventoryType.S_STUFF_TICKET)
				{
					sendMsgs.Add(UnitySingleton<NetworkTableHelper>.instance.GetMessages()[i].msg_idx);
				}
			}
		}

		if (sendMsgs.Count <= 0)
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NetMessageOk, null, 0, 13001443);
		}
		else
		{
			// Only the first five eligible ids are copied. For example, seven eligible messages
			// fill msgs[0..4] and sendMsgCount ends at 5, while three fill msgs[0..2] and leave
			// two empty slots.
			for (int i = 0; i < sendMsgs.Count; i++)
			{
				if (sendMsgCount < maxSendAmount)
				{   
					msgs[i] = sendMsgs[i];
					sendMsgCount++;
				}
			}

			Singleton<NetworkTableController>.instance.UserMsgGet(msgs, UserMessagesGetCallBack);
		}
	}

	private void UserMessagesGetCallBack(string ret_code, string data)
	{
		// The list is refreshed only when the helper's message count string equals the number
		// sent, for example "5" after five ids; any other value shows the error popup.
		if (UnitySingleton<NetworkTableHelper>.instance.GetMessageCount() == sendMsgCount.ToString())
		{
			PostMessageItemSort();
		}
		else
		{
			UnitySingleton<PopupController>.instance.ShowPopup(POPUP_BUTTON_TYPE.SINGLE, NetMessageOk, null, 0, 13000108);
		}
	}

	public override void OnDestroy()
	{
		Singleton<CommandManager>.instance.Remove(postBoxListFlush);

		base.OnDestroy();
	}
}
