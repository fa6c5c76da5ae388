/*
 * Exposes the player's current character, level, currencies and stat blocks as properties that
 * read the network tables and game data. Most getters re-read their source on every access and
 * store the value in a backing field only as a side effect, so two reads may differ. Game mode
 * splits the behavior: Experience mode uses ExperienceSelectChar and fixed values, while other
 * modes resolve everything through GETCharacterID. Stat blocks move both ways: the stat getters
 * ask EquipItemManager to recompute, and SetPlayerStatus is where computed stats are stored for
 * those getters to return.
 */
using LANVAREX;
using UnityEngine;
using NetworkPacketProtocol;
using System;

public class PlayerAccountManager : Singleton<PlayerAccountManager>
{
    /// <summary>
    /// Each backing field below is overwritten by its own getter on every read and is not read
    /// anywhere else in this class, so it holds only the last fetched value.
    /// </summary>
    private int mCharacterLevel;
    private int mCharacterExp;
    private int mMoney;
    private int mJewel;
    private int mMandu;
    private int mUpstone;

    /// <summary>
    /// Holds the character ID as a numeric string; selectChar parses it with Convert.ToInt32, so a
    /// non-numeric value throws FormatException there.
    /// </summary>
    private string selectedCharacterID = "3010001"; //my character is Joun. set default
    private PCStat playerBaseStatus;
    private PCStat playerAllStatus;
    /// <summary>
    /// These two are filled only through SetPlayerStatus, one slot for each StatusCalcType it
    /// handles.
    /// </summary>
    private PCStat playerAllStatusEquipInfo;

    private int skillNumber = 0;

    #region GetProperty
    public string SelectCharSpriteName
    {
        get
        {
            string spriteName = string.Empty;

            // Experience mode takes the character from ExperienceSelectChar with no lookup; other
            // modes go through selectChar, which queries the user's character record.
            if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
            {
                spriteName = SelectSpriteName(ExperienceSelectChar);
            }
            else
            {
                spriteName = SelectSpriteName(selectChar);
            }

            return spriteName;
        }
    }

    public int CharacterLevel
    {
        get
        {
            // Experience mode always reports level 1; otherwise the level comes from the user's
            // record for the character whose ID is GETCharacterID.
            if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
            {
                mCharacterLevel = 1;
            }
            else
            {
                CUserCharList charInfo = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(GETCharacterID);
                mCharacterLevel = Convert.ToInt32(charInfo.level);
            }

            return mCharacterLevel;
        }
    }

    public int GETCharacterExp
    {
        get
        {
            // Unlike CharacterLevel there is no Experience-mode branch, so this always reads the
            // record for GETCharacterID.
            CUserCharList charInfo = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(GETCharacterID);
            mCharacterExp = Convert.ToInt32(charInfo.exp);
            return mCharacterExp;
        }
    }

    public int Money
    {
        get
        {
            mMoney = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetGoods().money);

            // Reading the balance has a side effect: zero or less queues the money-lack popup
            // command under DataKey.Money, so any caller that reads Money can trigger it.
            if (mMoney <= 0)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Money, new IXRIVIA.MoneyLackPopUpCommand());    // 돈 부족
            }

            return mMoney;
        }
    }

    public int Jewel
    {
        get
        {
            mJewel = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetGoods().cash);

            // Same pattern as Money, backed by the cash field of the goods record.
            if (mJewel <= 0)
            {
                Singleton<CommandManager>.instance.Add
                    (DataKey.Jewel, new IXRIVIA.JewelLackPopUpCommand());    // 다이아 부족
            }

            return mJewel;
        }
    }

    public int Mandu
    {
        get
        {
            int coin = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetGoods().coin);
            int plus_coin = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetGoods().plus_coin);
            // The two coin fields are summed before the check, so coin 0 plus plus_coin 5 gives 5
            // and no popup; only a combined total of zero or less queues it.
            mMandu = coin + plus_coin;

            if (mMandu <= 0)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Mandu, new IXRIVIA.ManduLackPopUpCommand());      // 만두 부족
            }

            return mMandu;
        }
    }

    public int UpStone
    {
        get
        {
            mUpstone = Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetGoods().up_stone);

            // Same pattern as Money, backed by the up_stone field.
            if (mUpstone <= 0)
            {
                Singleton<CommandManager>.instance.Add(DataKey.Upstone, new IXRIVIA.UpStoneLackPopUpCommand());     // 업그레이드 스톤 부족
            }

            return mUpstone;
        }
    }

    public int SelectSkill
    {
        set
        {
            skillNumber = value;
        }

        get
        {
            return skillNumber;
        }
    }

    public PCStat GetPlayerBaseStatus
    {
        get
        {
            // Experience mode looks up stats at a fixed level of 15 instead of CharacterLevel,
            // which would give 1 in that mode.
            if (UnitySingleton<DataManager>.instance.GETGameMode == GameMode.Experience)
            {
                playerBaseStatus = UnitySingleton<DataManager>.instance.GETPCInfo(ExperienceSelectChar,15);
            }
            else
            {
                playerBaseStatus = UnitySingleton<DataManager>.instance.GETPCInfo(selectChar, CharacterLevel);
            }
            // Init runs on every read, after the lookup, so callers receive the PCStat already
            // initialized.
            playerBaseStatus.Init();
            return playerBaseStatus;
        }
    }

    public PCStat GetPlayerAllStatus
    {
        get
        {
            // This only triggers the BASE recompute; the value returned is whatever
            // SetPlayerStatus last stored for BASE.
            UnitySingleton<EquipItemManager>.instance.UpdateEquipInfo(StatusCalcType.BASE);
            return playerAllStatus;
        }
    }

    public PCStat GetPlayerAllStatusEquipInfo
    {
        get
        {
            // Same as GetPlayerAllStatus, for the EQUIP_PANEL slot.
            UnitySingleton<EquipItemManager>.instance.UpdateEquipInfo(StatusCalcType.EQUIP_PANEL);
            return playerAllStatusEquipInfo;
        }
    }
    #endregion
    #region Setter GetterPlayerCharacterType
    public PlayerCharacterType ExperienceSelectChar
    {
        set
        {
            // Only the four listed types set an ID; any other value leaves
            // GETExperienceCharacterID as it was.
            m_experienceSelectChar = value;  //to StateMachine
            switch (m_experienceSelectChar)
            {
                case PlayerCharacterType.joun: GETExperienceCharacterID = "3010001"; break;
                case PlayerCharacterType.kuwan: GETExperienceCharacterID = "3020001"; break;
                case PlayerCharacterType.jangbi: GETExperienceCharacterID = "3030001"; break;
                case PlayerCharacterType.lorrovio: GETExperienceCharacterID = "3040001"; break;

            }
        }
        get
        {
            return m_experienceSelectChar;
        }

    }
    public string GETExperienceCharacterID
    {
        get;
        set;
    }
    private PlayerCharacterType m_experienceSelectChar;

    /// <summary>
    /// Plain wrapper over selectedCharacterID; setting it does not refresh stats, unlike the
    /// selectChar setter.
    /// </summary>
    public string GETCharacterID
    {
        set
        {
            selectedCharacterID = value;
        }
        get
        {
            return selectedCharacterID;
        }
    }

    public PlayerCharacterType selectChar
    {
        get
        {
            // The type is derived by a round trip: the ID string is parsed to int, the user's
            // record is fetched, and its char_id is mapped back to a type. If char_id matches none
            // of the cases, m_selectChar keeps its last value.
            int _char_id = Convert.ToInt32(GETCharacterID);
            CUserCharList charInfo = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(_char_id);

            switch (charInfo.char_id)
            {
                case "3010001": m_selectChar = PlayerCharacterType.joun; break;
                case "3020001": m_selectChar = PlayerCharacterType.kuwan; break;
                case "3030001": m_selectChar = PlayerCharacterType.jangbi; break;
                case "3040001": m_selectChar = PlayerCharacterType.lorrovio; break;
            }

            return m_selectChar;
        }

        set
        {
            m_selectChar = value;

            // The ID is written first because both the equipment update and the lobby command
            // below read GETCharacterID.
            switch (m_selectChar)   //to StateMachine
            {
                case PlayerCharacterType.joun: GETCharacterID = "3010001"; break;
                case PlayerCharacterType.kuwan: GETCharacterID = "3020001"; break;
                case PlayerCharacterType.jangbi: GETCharacterID = "3030001"; break;
                case PlayerCharacterType.lorrovio: GETCharacterID = "3040001"; break;
            }

            //update base info char type
            UnitySingleton<EquipItemManager>.instance.UpdateEquipInfo(StatusCalcType.BASE);

            // Only in the lobby is the equipment-change command run, with an idle lobby state and
            // the new character's weapon_idx; elsewhere only the stats are recomputed.
            if (UnitySingleton<UIStateManager>.instance.GETCurrentState() == UIStateManager.UI_STATE.STATE_LOBBY)
            {
                Singleton<CommandManager>.instance.Excute
                    (
                    UICharacterControllPanel.characterEquipmentChange, 
                    null, 
                    default(Vector3), 
                    CharacterLobbyState.STATE_IDLE, 
                    UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(GETCharacterID).weapon_idx
                    );
            }
        }
    }

    private PlayerCharacterType m_selectChar;

    /// <summary>
    /// Maps the four known types to sprite names; any other type gives an empty string.
    /// </summary>
    public string SelectSpriteName(PlayerCharacterType charType)
    {
        switch (charType)
        {
            case PlayerCharacterType.joun: return "JoUn";
            case PlayerCharacterType.kuwan: return "Kuwanwoo";
            case PlayerCharacterType.jangbi: return "Jangbi";
            case PlayerCharacterType.lorrovio: return "Lorrovio";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Same names keyed by the ID string instead of the type; an unknown ID returns the empty
    /// default.
    /// </summary>
    public string SelectIDName(string charId)
    {
        string spriteName = string.Empty;

        switch (charId)
        {
            case "3010001": spriteName = "JoUn"; break;
            case "3020001": spriteName = "Kuwanwoo"; break;
            case "3030001": spriteName = "Jangbi"; break;
            case "3040001": spriteName = "Lorrovio"; break;
        }

        return spriteName;
    }

    /// <summary>
    /// Inverse of the mapping in the selectChar setter; unknown types give an empty string.
    /// </summary>
    public string SelectCharacterID(PlayerCharacterType charType)
    {
        switch (charType)
        {
            case PlayerCharacterType.joun: return "3010001";
            case PlayerCharacterType.kuwan: return "3020001";
            case PlayerCharacterType.jangbi: return "3030001";
            case PlayerCharacterType.lorrovio: return "3040001";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Only kuwan, jangbi and lorrovio have market products; joun and any other type return
    /// MarketProductType.None.
    /// </summary>
    public MarketProductType MarketCharacterType(PlayerCharacterType charType)
    {
        MarketProductType type = MarketProductType.None;

        switch (charType)
        {
            case PlayerCharacterType.kuwan: type = MarketProductType.character001; break;
            case PlayerCharacterType.jangbi: type = MarketProductType.character002; break;
            case PlayerCharacterType.lorrovio: type = MarketProductType.character003; break;
        }

        return type;

    }

    #endregion

    /// <summary>
    /// Stores a computed stat block in the slot its matching getter returns; calc types other than
    /// BASE and EQUIP_PANEL are ignored.
    /// </summary>
    public void SetPlayerStatus(StatusCalcType statusCalcType, PCStat stat)
    {
        switch (statusCalcType)
        {
            case StatusCalcType.BASE:
                playerAllStatus = stat;
                break;
            case StatusCalcType.EQUIP_PANEL:
                playerAllStatusEquipInfo = stat;
                break;
        }

    }

}
