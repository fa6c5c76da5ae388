/*
 * Shows the player's current character in the lobby as two layered sprite animations, body and
 * weapon. Awake_Init stores the character's ID and type in PlayerAccountManager. Init registers an
 * equipment-change command, loads the body atlas and the atlas of the equipped weapon, starts the
 * idle animation and places the body. Other code reaches ChangePlayerEquipment through that
 * command to move the body, swap the weapon atlas and change the animation. OnDestroy removes the
 * command and unloads the textures.
 */
using System;
using UnityEngine;

public class UICharacterControllPanel : UIPanelBase
{
	private UIAtlas playerBodyAtlas;

	private UIAtlas playerWeaponAtlas;

	public UICustomSpriteAnimation characterBody;

	public UICustomSpriteAnimation characterWeapon;
    
    /// <summary>
    /// Key of the command that Init registers with CommandManager and OnDestroy removes.
    /// </summary>
    public static string characterEquipmentChange = "characterEquipmentChange";

	public UICharacterControllPanel()
	{
	}

	protected override void PopupClose(GameObject go)
	{
	}

	public override void Awake_Init()
	{
		base.Awake_Init();
       
        LANVAREX.PlayerCharacterType type =
            UtilManager.StringToEnum<LANVAREX.PlayerCharacterType>(UnitySingleton<NetworkTableHelper>.instance.GetCharacterEnglishName(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id));
            
        // ChangeAnimation and ChangePlayerEquipment later read the ID stored here, so Awake_Init
        // has to run before them.
        Singleton<PlayerAccountManager>.instance.GETCharacterID = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id;
        Singleton<PlayerAccountManager>.instance.selectChar = type; 
	}
    
    public override void Init()
    {
        base.Init();  
        Singleton<CommandManager>.instance.Add(characterEquipmentChange, new UICharacterControllEquipChangeCommand(this));

        this.playerBodyAtlas = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(string.Format("{0}{1}/CharacterBody_Atlas", LANVAREX.NGUIResourcesPath.NGUICharAtlasPath, "Body"), null, new Vector3(), new Vector3()) as UIAtlas;
        if (this.playerBodyAtlas != null)
        {
            this.characterBody.GetComponent<UISprite>().atlas = this.playerBodyAtlas;
        }
        NetworkPacketProtocol.CUserCharList userUseCharacter = UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter();
        // The equipped weapon is found through the character's weapon_idx, then the inventory
        // item, then the weapon table looked up by item_id and level. The weapon's name builds
        // both the atlas path and the weapon sprite prefix.
        NetworkPacketProtocol.CUserInvenList inventoryItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(userUseCharacter.weapon_idx);
        LANVAREX.TableWeapon weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryItem.item_id, inventoryItem.level);
        // The atlas path is the character atlas root, then char_id, "/" and the weapon name.
        this.playerWeaponAtlas = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(string.Format("{0}{1}/{2}", LANVAREX.NGUIResourcesPath.NGUICharAtlasPath, userUseCharacter.char_id , weaponInfo.name), null, new Vector3(), new Vector3()) as UIAtlas;
        if (this.playerWeaponAtlas != null)
        {
            this.characterWeapon.GetComponent<UISprite>().atlas = this.playerWeaponAtlas;
        }
        this.ChangePlayerAnimation(LANVAREX.CharacterLobbyState.STATE_IDLE, weaponInfo);
        // A zero vector asks ChangePlayerPosition for the default offset of the current character.
        this.ChangePlayerPosition(base.gameObject, new Vector3());
    }
    
	public GameObject GetPlayer()
	{
		if (this.characterBody.gameObject != null)
		{
			return this.characterBody.gameObject;
		}
		return null;
	}

	/// <summary>
	/// A null parent reparents the body to this panel. A zero localPosition means the default for
	/// the character in use, with x 0 and a fixed y, for example 3010001 gives (0, -99, 0). Any
	/// other position is used as given. A character ID not listed in the switch keeps its previous
	/// position.
	/// </summary>
	private void ChangePlayerPosition(GameObject parent, Vector3 localPosition = default(Vector3))
	{
		if (!this.characterBody.gameObject.activeSelf)
		{
			this.characterBody.gameObject.SetActive(true);
		}
		if (parent == null)
		{
			this.characterBody.transform.parent = base.gameObject.transform;
		}
		else
		{
			this.characterBody.transform.parent = parent.transform;
		}
		// Convert.ToInt32 throws FormatException when char_id is not numeric.
		switch (Convert.ToInt32(UnitySingleton<NetworkTableHelper>.instance.GetUseCharacter().char_id))
		{
			case 3010001:
				{
					if (localPosition == new Vector3())
					{
						this.characterBody.transform.localPosition = ((new Vector3(1f, 0f, 0f)) * 0f) + ((Vector3.up) * -99f);
					}
					else
					{
						this.characterBody.transform.localPosition = localPosition;
					}
					break;
				}
			case 3020001:
				{
					if (localPosition == new Vector3())
					{
						this.characterBody.transform.localPosition = ((new Vector3(1f, 0f, 0f)) * 0f) + ((Vector3.up) * -100.5f);
					}
					else
					{
						this.characterBody.transform.localPosition = localPosition;
					}
					break;
				}
			case 3030001:
				{
					if (localPosition == new Vector3())
					{
						this.characterBody.transform.localPosition = ((new Vector3(1f, 0f, 0f)) * 0f) + ((Vector3.up) * -86.5f);
					}
					else
					{
						this.characterBody.transform.localPosition = localPosition;
					}
					break;
				}
			case 3040001:
				{
					if (localPosition == new Vector3())
					{
						this.characterBody.transform.localPosition = ((new Vector3(1f, 0f, 0f)) * 0f) + ((Vector3.up) * -98f);
					}
					else
					{
						this.characterBody.transform.localPosition = localPosition;
					}
					break;
				}
		}
        // Turning the object off and on again makes Unity call OnDisable and then OnEnable on its
        // components.
        this.characterBody.gameObject.SetActive(false);
        this.characterBody.gameObject.SetActive(true);
	}

	public void ChangePlayerAnimation(LANVAREX.CharacterLobbyState animationType, LANVAREX.TableWeapon weaponTable)
	{
		this.ChangeAnimation(animationType, weaponTable);
	}

	/// <summary>
	/// Picks the sprite name prefix: "&lt;sprite name&gt;_Stand" or "_Run" for the body, and the
	/// same with the weapon name inserted for the weapon. Idle plays at 3 fps for character 3030001
	/// and at 10 fps otherwise; run plays at 10. Any other state changes neither prefix nor speed,
	/// but both layers are still reset and resized.
	/// </summary>
	private void ChangeAnimation(LANVAREX.CharacterLobbyState animationType, LANVAREX.TableWeapon weaponTableInfo)
	{
		switch (animationType)
		{
			case LANVAREX.CharacterLobbyState.STATE_IDLE:
			{
				string characterID = Singleton<PlayerAccountManager>.instance.GETCharacterID;
				if (characterID == "3030001")
				{
					this.characterBody.SetFramesPerSecond(3);
					this.characterWeapon.SetFramesPerSecond(3);
				}
				else
				{
					this.characterBody.SetFramesPerSecond(10);
					this.characterWeapon.SetFramesPerSecond(10);
				}
				this.characterBody.SetNamePrefix(string.Format("{0}_Stand", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName));
				this.characterWeapon.SetNamePrefix(string.Format("{0}{1}_Stand", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName, weaponTableInfo.name));
				break;
			}
			case LANVAREX.CharacterLobbyState.STATE_RUN:
			{
				this.characterBody.SetFramesPerSecond(10);
				this.characterWeapon.SetFramesPerSecond(10);
				this.characterBody.SetNamePrefix(string.Format("{0}_Run", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName));
				this.characterWeapon.SetNamePrefix(string.Format("{0}{1}_Run", Singleton<PlayerAccountManager>.instance.SelectCharSpriteName, weaponTableInfo.name));
				break;
			}
		}
		this.characterBody.ResetToBeginning();
		this.characterWeapon.ResetToBeginning();
		this.characterBody.transform.localScale = UnityEngine.Vector3.one;
		this.characterWeapon.transform.localScale = UnityEngine.Vector3.one;
		// Gives the weapon layer the body's size so that the two sprites stay on top of each
		// other.
		this.characterWeapon.GetComponent<UISprite>().width = this.characterBody.GetComponent<UISprite>().width;
		this.characterWeapon.GetComponent<UISprite>().height = this.characterBody.GetComponent<UISprite>().height;
	}

	/// <summary>
	/// When the stored character ID is not owned, the data of "3010001" is used instead. An empty
	/// weaponIdx takes that character's equipped weapon; any other value is looked up as an
	/// inventory index. The old weapon texture is unloaded before the new atlas is loaded and
	/// assigned.
	/// </summary>
	public void ChangePlayerEquipment(GameObject parent, Vector3 localPosition, LANVAREX.CharacterLobbyState animationType, string weaponIdx)
	{
		this.ChangePlayerPosition(parent, localPosition);
		NetworkPacketProtocol.CUserCharList userUsedCharacter = null;
        NetworkPacketProtocol.CUserInvenList inventoryItem = null;
        LANVAREX.TableWeapon weaponInfo = new LANVAREX.TableWeapon();
        
		if (UnitySingleton<NetworkTableHelper>.instance.GetUserCharacterCheck(Singleton<PlayerAccountManager>.instance.GETCharacterID))
		{
			userUsedCharacter = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter(Singleton<PlayerAccountManager>.instance.GETCharacterID);
		}
		else
		{
			userUsedCharacter = UnitySingleton<NetworkTableHelper>.instance.GetUserUsedCharacter("3010001");
		}
        if (weaponIdx == string.Empty)
        {
            inventoryItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(userUsedCharacter.weapon_idx);
            weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryItem.item_id, inventoryItem.level);
        }
        else
        {
            inventoryItem = UnitySingleton<NetworkTableHelper>.instance.GetInventoryItem(weaponIdx);
            weaponInfo = UnitySingleton<DataManager>.instance.GetWeaponInfo(inventoryItem.item_id, inventoryItem.level);
        }
        UnityEngine.Resources.UnloadAsset(this.characterWeapon.GetComponent<UISprite>().mainTexture);
		this.playerWeaponAtlas = UnitySingleton<ResourceManager>.instance.LoadPrefabSpecial<UIAtlas>(string.Format("{0}{1}/{2}", LANVAREX.NGUIResourcesPath.NGUICharAtlasPath, userUsedCharacter.char_id, weaponInfo.name), null, new Vector3(), new Vector3()) as UIAtlas;
		this.characterWeapon.GetComponent<UISprite>().atlas = this.playerWeaponAtlas;
		this.ChangeAnimation(animationType, weaponInfo);
	}

    public override void OnDestroy()
    {
        // Removes the command first so that nothing reaches this panel while it is being
        // destroyed.
        Singleton<CommandManager>.instance.Remove(characterEquipmentChange);
        if (this.characterBody != null && this.characterBody.GetComponent<UISprite>().mainTexture != null)
        {
            UnityEngine.Resources.UnloadAsset(this.characterBody.GetComponent<UISprite>().mainTexture);
            this.characterBody = null;
            UnityEngine.Object.Destroy(this.characterBody);
        }
        if (this.characterWeapon != null && this.characterWeapon.GetComponent<UISprite>().mainTexture != null)
        {
            UnityEngine.Resources.UnloadAsset(this.characterWeapon.GetComponent<UISprite>().mainTexture);
            this.characterWeapon = null;
            UnityEngine.Object.Destroy(this.characterWeapon);
        }
        base.OnDestroy();
    }
}
