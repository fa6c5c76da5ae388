/*
 * Runs the super-attack button's cooldown. Awake registers two commands in the shared
 * CommandManager under the static names, one that starts the cooldown and one that reports
 * availability, and it picks the cooldown length; OnDestroy removes both. Starting a cooldown
 * clears availability, fills the gray overlay and starts a coroutine that restores availability
 * after the cooldown time, while Update drains the overlay at the matching rate. A positive
 * resurrection count on a living player resets both, once until the player next dies.
 */
using UnityEngine;
using System.Collections;

public class UISuperAttackButton : MonoBehaviour
{
    public UISprite mGraySprite;
    
    private bool isOnlyOnceCoolTimeInit;

    private float      mfCoolDownTime = 60.0f;
    private bool       mIsAvailable = true;

    public static string mStringActiveAttack    = "UISuperAttackButton_Attack";
    public static string mStringAvailable       = "UISuperAttackButton_Available";

    void Awake()
    {
        CommandManager manager = Singleton<CommandManager>.instance;
        manager.Add(mStringActiveAttack, new SuperAttackCooldownCommand(this));
        manager.Add(mStringAvailable, new SuperAttackCoolDownCheckCommand(this));
        
        // Cooldown is 1 s in Experience mode or when Chapter is 0 or less. Otherwise it is the
        // equipped skill card's coolTime for its item and level, or 25 s when the card index or
        // the inventory item ID is empty or "0".
        if(UnitySingleton<DataManager>.instance.GETGameMode == LANVAREX.GameMode.Experience)
        {
            mfCoolDownTime = 1f;
        }
        else if (UnitySingleton<DataManager>.instance.Chapter > 0)
        {        
            if (UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID).card_idx != "0"
                && UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID).card_idx != string.Empty)
            {
                NetworkPacketProtocol.CUserInvenList temp = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().card_idx);

                if (temp != null && temp.item_id != string.Empty && temp.item_id != "0")
                { 
                    mfCoolDownTime = UnitySingleton<DataManager>.instance.GetSkillCardInfo(temp.item_id, temp.level).coolTime;
                }
                else
                {
                    mfCoolDownTime = 25.0f;
                }
            }
            else
            {
                mfCoolDownTime = 25.0f;
            }
        }
        else
        {
            mfCoolDownTime = 1f;
        }
    }

    void Start()
    {
        mGraySprite.fillAmount = 0;
    }

    void Update()
    {
        if (UnitySingleton<InGamePlayManager>.instance.GetPlayer != null && UnitySingleton<InGamePlayManager>.instance.GetPlayer.GETStatInfo.health > 0)
        {
            if (UnitySingleton<InGamePlayManager>.instance.GETResullectionCounter > 0 && !isOnlyOnceCoolTimeInit)
            {
                isOnlyOnceCoolTimeInit = true;
                InitializeCoolTime();
            }

            if (mGraySprite.fillAmount > 0)
            {
                float deltaTime = Time.deltaTime;
                // The overlay empties in mfCoolDownTime seconds at any frame rate: with 25 s and
                // 0.02 s frames, each frame removes 0.0008 and the fill reaches zero after 1250
                // frames.
                float fTemp = 1.0f / mfCoolDownTime * deltaTime;
                mGraySprite.fillAmount -= fTemp;
            }
        }
        else
        {
            isOnlyOnceCoolTimeInit = false;
        }
    }

    public void CoolDownEventStart()
    {
        mIsAvailable = false;
        StartCoroutine(WaitingCoolTime());
        mGraySprite.fillAmount = 1.0f;
        
    }

    IEnumerator WaitingCoolTime()
    {
        yield return new WaitForSeconds(mfCoolDownTime);

        mIsAvailable = true;
    }

    void InitializeCoolTime()
    {
        // Stopping the coroutines keeps a pending WaitingCoolTime from finishing later, after this
        // reset.
        StopAllCoroutines();
        mGraySprite.fillAmount = 0;
        mIsAvailable = true;
    }

    public bool IsAvailable()
    {
        return mIsAvailable;
    }

    void OnDestroy()
    {
        CommandManager manager = Singleton<CommandManager>.instance;
        manager.Remove(mStringActiveAttack);
        manager.Remove(mStringAvailable);
    }
}
