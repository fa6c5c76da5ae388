/*
 * Holds string keys for background music, sound effects and character voices as compile-time
 * constants, grouped in that order. Most are fixed names. A few are composite format strings with
 * {0} or {1} placeholders that build a key from a digit or a name prefix. Some distinct constants
 * hold the same string and so name the same key.
 */
using UnityEngine;
using LANVAREX;

namespace LANVAREX  {
	/// <summary>
	/// With only const members, no instance is needed. Each value is inlined where it is used, so
	/// code reading a changed value must be recompiled to see it.
	/// </summary>
	public class SoundKey {

		//BGM
		public const string BGM_TITLE_INTRO 				= "Title_Intro";
		public const string BGM_TITLE_LOOP 					= "Title_Loop";
		public const string BGM_BOSS_STAGE_INTRO			= "BossStage_Intro";
		public const string BGM_BOSS_STAGE_LOOP				= "BossStage_Loop";
		public const string BGM_BOSS_FINAL_STAGE_INTRO		= "FinalStage_Intro";
		public const string BGM_BOSS_FINAL_STAGE_LOOP		= "FinalStage_Loop";
		public const string BGM_TUTORIAL_INTRO				= "Tutorial_Intro";
		public const string BGM_TUTORIAL_LOOP				= "Tutorial_Loop";
		public const string BGM_INFINITY					= "Infinity";
		public const string BGM_LOBBY_INTRO					= "Lobby_Intro";
		public const string BGM_LOBBY_LOOP					= "Lobby_Loop";
		
		/// <summary>
		/// Holds the same string as SFX_BOSS_APEAR further down, so both constants resolve to one
		/// key.
		/// </summary>
		public const string BGM_BOSS_APEAR					= "BossApear";
		public const string BGM_GAME_VICTORY				= "ResultVictory";
		public const string BGM_GAME_FAIR					= "ResultFair";
		/// <summary>
		/// Only single-digit arguments keep the two-digit form: 3 gives Stage03 but 12 gives
		/// Stage012.
		/// </summary>
		public const string BGM_CHAPTER						= "Stage0{0}";		// "Stage01"
		public const string BGM_STAGESELECT					= "StageSelect";

		//SFX
		public const string SFX_TRAP 						= "Trap";
		public const string SFX_BOSS_FINISHED 				= "BossFinished";
		public const string SFX_ARROW 						= "ArrowSound";
		public const string SFX_GUARD 						= "GuardEffect";
		public const string SFX_CARD_ELECTRICAL 			= "ElectricalSuperAttack";
		public const string SFX_CARD_EARTH 					= "EarthSuperAttack";
		public const string SFX_CARD_ICECREATE				= "IceSnowLadiesIceCreate";
		public const string SFX_CARD_ICETHROW 				= "IceSnowLadiesIceThrow";
		public const string SFX_CARD_BRONZE_GIANTS_CRY		= "BronzeGiantsCry";
		public const string SFX_CARD_SAMAYEON_CREATE_SHIELDS= "SamaYeonCreateShields";
		/// <summary>
		/// SFX_BLUEDRAGON_DB and SFX_BLUEDRAGON_FIRE below hold these same two strings.
		/// </summary>
		public const string SFX_CARD_BLUE_DRAGON_BREATH 	= "BlueDragonBreath";
		public const string SFX_CARD_BLUE_DRAGON_FIRE_BOOM  = "BlueDragonFireBoom";
		public const string SFX_CARD_TIGER_CRY 				= "TigerCry";
		public const string SFX_CARD_PILLAR_OF_FIRE 		= "PillarOfFire";
		public const string SFX_CARD_WIND 					= "Wind";
		public const string SFX_CARD_WIND_LOOP 				= "Wind2";
		public const string SFX_BOX_OPEN					= "ResultBoxOpen";
		public const string SFX_BOSS_DIE_AFTER_DOWN			= "DieAfterDown";
		/// <summary>
		/// By value these two are duplicates of the blue dragon card keys above.
		/// </summary>
		public const string SFX_BLUEDRAGON_DB           	= "BlueDragonBreath";
		public const string SFX_BLUEDRAGON_FIRE         	= "BlueDragonFireBoom";
		public const string SFX_ROCKET_LAUNCH           	= "Rocket_Launch";
		
		
		/// <summary>
		/// The Cut, Boom, Sword, Punch and Bong sets use two-digit suffixes starting at 01. The
		/// Sword and Punch sets can also be built from SFX_PUBLIC_PC and SFX_JANGBI below by
		/// formatting a digit.
		/// </summary>
		public const string SFX_CUT01						= "Cut01";
		public const string SFX_CUT02						= "Cut02";
		public const string SFX_CUT03						= "Cut03";
		public const string SFX_CUT04						= "Cut04";
		
		public const string SFX_BOOM01						= "Boom01";
		public const string SFX_BOOM02						= "Boom02";
		
		public const string SFX_FIRE_WEAPON_SWING			= "FireWeaponSwing";
		public const string SFX_ELECTRICAL_WEAPON_SWING		= "ElectricalWeaponSwing";
		public const string SFX_ICE_WEAPON_SWING			= "IceWeaponSwing";
		public const string SFX_CHARGE						= "Charge";
		public const string SFX_CHARGE_ATTACK_FIRE			= "ChargeAttackFire";
		
		public const string SFX_SWORD01						= "Sword01";
		public const string SFX_SWORD02						= "Sword02";
		public const string SFX_SWORD03						= "Sword03";
		public const string SFX_SWORD04						= "Sword04";
		
		public const string SFX_PUNCH01						= "Punch01";
		public const string SFX_PUNCH02						= "Punch02";
		public const string SFX_PUNCH03						= "Punch03";
		
		public const string SFX_BONG01						= "Bong01";
		public const string SFX_BONG02						= "Bong02";
		public const string SFX_BONG03						= "Bong03";
		
		public const string SFX_DTANK_FIRE_ATTACK_SUCCESS	= "DTankFireAttackSuccess";
		public const string SFX_DTANK_FIRE_ATTACK_FAIR		= "DTankFireAttackFair";
		public const string SFX_DTANK_RUN					= "DTankRun";
		
		public const string SFX_HWAUNG_DRILL_ATTACK			= "HwaungDrillAttack";
		public const string SFX_HWAUNG_MESILE_ATTACK		= "HwaungMesileAttack";
		
		public const string SFX_ZHURONG_ARROW_BOOM			= "ZhuRongArrowBoom";
		public const string SFX_ZHURONG_ARROR				= "ZhuRongArrow";
		public const string SFX_ZHURONG_CHARGE_ARROW		= "ZhuRongChargeArrow";
	
		public const string SFX_MAENGHOEK_THROW				= "MaengHoekThrow";
		public const string SFX_MAENGHOEK_THROW_AXES		= "MaengHoekThrowAxes";
		public const string SFX_MAENGHOEK_FLOW_AXE			= "MaengHoekFlowAxe";
		public const string SFX_MAENGHOEK_ROLLING_ATTACK	= "MaengHoekRollingAttack";
		public const string SFX_MAENGHOEK_ROLLING_ATTACK_JUMP	= "MaengHoekRollingJump";
		
		public const string SFX_SNOWMAN_EARTHQUAKE			= "SnowManEarthQuake";
		
		public const string SFX_JANGGACK_ICEBEAM			= "JangGackIceBeam";
		public const string SFX_JANGGACK_ICICLE				= "JangGackIcicle";
		public const string SFX_JANGGACK_KISSTIME			= "JangGackKissTime";
		
		public const string SFX_PYTHON_FIREWALL				= "PythonFireWall";
		public const string SFX_PYTHON_MOUSEFRICTION		= "PythonMouseFriction";
		public const string SFX_PYTHON_GOPC					= "PythonGoPC";
		public const string SFX_PYTHON_THUNDER_STROKE		= "PythonThunderstroke";
		public const string SFX_PYTHON_ELECTRICAL_MOVE		= "PythonElectricalMove";
		public const string SFX_PYTHON_EGG_LIGHT			= "PythonEggLight";
		
		public const string SFX_YUPO_BREASTFIRE				= "YuPoBreastFire";
		public const string SFX_YUPO_ENERGYBALL				= "YuPoEnergyBall";
		/// <summary>
		/// Here the constant name and its value differ: SFX_YUPO_DASHATTACK holds YuPoFlying.
		/// </summary>
		public const string SFX_YUPO_DASHATTACK				= "YuPoFlying";

		
		public const string SFX_DONGTACK_LASER_SWORD_SWING 	= "DongTackLaserSwordSwing";
		public const string SFX_DONGTACK_LASER_BEAM_FIRE 	= "DongTackLaserBeamFire";
		
		/// <summary>
		/// The MK keys insert MK after DongTack in the value and are separate keys from the plain
		/// DongTack ones above.
		/// </summary>
		public const string SFX_MKDONGTACK_INTRO_SCENE		= "DongTackMKIntroScene";
		public const string SFX_MKDONGTACK_FLINDERS_CRASH 	= "DongTackMKFlindersCrash";
		public const string SFX_MKDONGTACK_LASER			= "DongTackMKLaser";
		public const string SFX_MKDONGTACK_EYES				= "DongTackMKEyes";
		
		public const string SFX_ITEM_GCOIN					= "ItemGCoin";
		public const string SFX_ITEM_SCOIN					= "ItemSCoin";
		public const string SFX_ITEM_GOLD					= "ItemGold";
		public const string SFX_COUNTER_ATTACK				= "CounterAttack";
		public const string SFX_ITEM_GORYANGJU_DRINK		= "ItemGoryangjuDrink";
		
		public const string SFX_BUTTON01					= "Button01";
		public const string SFX_BUTTON02					= "Button02";
		
		public const string SFX_CARD_SOUND_EFFECTS			= "TakeCardSoundEffects";
		public const string SFX_BARREL_CRASH				= "BarrelCrash";
		public const string SFX_TAKE_FIRE					= "TakeFire";
		public const string SFX_BARREL_EXPLOSION			= "BarrelExplosion";
		
		public const string SFX_HIT01						= "Hit01";
		public const string SFX_HIT02						= "Hit02";
		
		public const string SFX_BUFF01						= "Buff01";
		public const string SFX_BUFF02						= "Buff02";
		
		public const string SFX_HORSE_HOWLING				= "HorseHowling";
		public const string SFX_HORSE_HOOF_SOUND			= "HorseHoofSound";
		public const string SFX_HORSE_HOOF_NO_WIND_SOUND	= "HorseHoofNoWindSound";
		
		public const string SFX_BOSS_APEAR					= "BossApear";
		public const string SFX_BOSS_WARNING				= "BossWarning";
		public const string SFX_ITEM_RECOVERY				= "ItemRecovery";
		public const string SFX_ITEM_RECOVERY_EFFECT		= "ItemRecoveryEffect";
		public const string SFX_ITEM_RECOVERY_SCORE			= "ItemScore";
		public const string SFX_SNOWBALL_ROLLING			= "SnowBallRollling";
		public const string SFX_SNOWBALL_CRASH				= "SnowBallCrash";
		public const string SFX_ANGEL_ATTACK				= "AngelAttack";
		
		public const string SFX_BOSS_ENERGY					= "BossEnergy";
		public const string SFX_RESULT_SPIKE				= "ResultPanelSpike";
		
		/// <summary>
		/// These values are sequential numbered names, No09 through No17, one per constant; only
		/// the constant names say what each is for.
		/// </summary>
		public const string SFX_RESULT_BONUS_CHECK					= "No09";
		public const string SFX_STUFF_SHOW							= "No10";
		public const string SFX_STUFF_MOVE							= "No11";
		public const string SFX_HAMMER_SWING						= "No12";
		public const string SFX_SHOW_ITEM							= "No13";
		public const string SFX_UPGRADE_GAGE_UP						= "No14";
		public const string SFX_UPGRADE_SUCCESS						= "No15";
		public const string SFX_UPGRADE_FAIL						= "No16";
		public const string SFX_CARD_UPGRADE_FRICTION				= "No17";

		//Voice
		public const string VOICE_PUBLIC_PC					= "{0}Voice0{1}";
		/// <summary>
		/// Picks from the Punch set by digit: 2 gives Punch02, equal to SFX_PUNCH02. A 4 would give
		/// Punch04, which no constant here defines.
		/// </summary>
		public const string SFX_JANGBI						= "Punch0{0}";
		/// <summary>
		/// Picks from Sword01 to Sword04 the same way, by a single digit.
		/// </summary>
		public const string SFX_PUBLIC_PC					= "Sword0{0}";
		
		/// <summary>
		/// Joun and Sohee have four numbered lines while Kuwanwoo and Jangbi have three. A
		/// VOICE_PUBLIC_PC key built with a digit past a character's last line matches no constant
		/// here.
		/// </summary>
		public const string VOICE_JOUN_VOICE01				= "JounVoice01";
		public const string VOICE_JOUN_VOICE02				= "JounVoice02";
		public const string VOICE_JOUN_VOICE03				= "JounVoice03";
		public const string VOICE_JOUN_VOICE04				= "JounVoice04";
		public const string VOICE_JOUN_DAMAGE				= "JounVoiceDamage";
		public const string VOICE_JOUN_DEATH				= "JounVoiceDeath";
		
		public const string VOICE_KUWANWOO_VOICE01			= "KuwanwooVoice01";
		public const string VOICE_KUWANWOO_VOICE02			= "KuwanwooVoice02";
		public const string VOICE_KUWANWOO_VOICE03			= "KuwanwooVoice03";
		public const string VOICE_KUWANWOO_DAMAGE			= "KuwanwooVoiceDamage";
		public const string VOICE_KUWANWOO_DEATH			= "KuwanwooVoiceDeath";
		
		public const string VOICE_JANGBI_VOICE01			= "JangbiVoice01";
		public const string VOICE_JANGBI_VOICE02			= "JangbiVoice02";
		public const string VOICE_JANGBI_VOICE03			= "JangbiVoice03";
		public const string VOICE_JANGBI_DAMAGE				= "JangbiVoiceDamage";
		public const string VOICE_JANGBI_DEATH				= "JangbiVoiceDeath";
		
		public const string VOICE_SOHEE_VOICE01				= "SoheeVoice01";
		public const string VOICE_SOHEE_VOICE02				= "SoheeVoice02";
		public const string VOICE_SOHEE_VOICE03				= "SoheeVoice03";
		public const string VOICE_SOHEE_VOICE04				= "SoheeVoice04";
		public const string VOICE_SOHEE_DAMAGE				= "SoheeVoiceDamage";
		public const string VOICE_SOHEE_DEATH				= "SoheeVoiceDeath";

		/// <summary>
		/// None of the character groups from here to DongTak defines a Death key. VOICE_BOSS_DEATH
		/// formatted with a prefix such as ZhuRong yields ZhuRongDeath.
		/// </summary>
		public const string VOICE_HWAUNG_VOICE01			= "HwaUngVoice01";
		public const string VOICE_HWAUNG_VOICE02			= "HwaUngVoice02";
		public const string VOICE_HWAUNG_LAUGH				= "HwaUngLaugh";	
		public const string VOICE_HWAUNG_DAMAGE				= "HwaUngDamage";	
		
		public const string VOICE_ZHURONG_VOICE01			= "ZhuRongVoice01";
		public const string VOICE_ZHURONG_VOICE02			= "ZhuRongVoice02";	
		public const string VOICE_ZHURONG_DAMAGE			= "ZhuRongDamage";	
		
		public const string VOICE_MAENGHOEK_VOICE01			= "MaengHoekVoice01";
		public const string VOICE_MAENGHOEK_VOICE02			= "MaengHoekVoice02";	
		public const string VOICE_MAENGHOEK_HOWLING			= "MaengHoekHowling";
		public const string VOICE_MAENGHOEK_DAMAGE			= "MaengHoekDamage";
		
		public const string VOICE_SNOWMAN_VOICE01			= "SnowManVoice01";
		public const string VOICE_SNOWMAN_VOICE02			= "SnowManVoice02";
		public const string VOICE_SNOWMAN_DAMAGE			= "SnowManDamage";
		
		public const string VOICE_JANGGACK_VOICE01			= "JangGackVoice01";
		public const string VOICE_JANGGACK_VOICE02			= "JangGackVoice02";
		public const string VOICE_JANGGACK_LAUGH			= "JangGackLaugh";
		public const string VOICE_JANGGACK_DAMAGE			= "JangGackDamage";
		
		/// <summary>
		/// Python's only voice key is its damage sound.
		/// </summary>
		public const string VOICE_PYTHON_DAMAGE				= "PythonDamage";
		
		public const string VOICE_YUPO_VOICE01				= "YuPoVoice01";
		public const string VOICE_YUPO_VOICE02				= "YuPoVoice02";
		public const string VOICE_YUPO_LAUGH				= "YuPoLaugh";
		public const string VOICE_YUPO_DAMAGE				= "YuPoDamage";
		
		/// <summary>
		/// These values use the DongTak spelling while the SFX keys above use DongTack, so the two
		/// groups do not share a prefix.
		/// </summary>
		public const string VOICE_DONGTACK_VOICE01			= "DongTakVoice01";
		public const string VOICE_DONGTACK_VOICE02			= "DongTakVoice02";
		public const string VOICE_DONGTACK_LAUGH			= "DongTakLaugh";
		public const string VOICE_DONGTACK_DAMAGE			= "DongTakDamage";
		public const string VOICE_DONGTACK_MK_DAMAGE		= "DongTakMKDamage";
		public const string VOICE_DONGTACK_MK_VOICE01		= "DongTakMKVoice01";
		public const string VOICE_DONGTACK_MK_VOICE02		= "DongTakMKVoice02";
		
		public const string VOICE_BOSS_DEATH				= "{0}Death";	//ex) HwaUngDeath
		/// <summary>
		/// Fixed keys with no character prefix, unlike the per-character groups above.
		/// </summary>
		public const string VOICE_NPC_DAMAGE				= "NPCDamage";
		public const string VOICE_NPC_DEATH					= "NPCDeath"; 
		public const string VOICE_SPECIALNPC_DAMAGE			= "SpecialNPCDamage";
		public const string VOICE_SPECIALNPC_DEATH			= "SpecialNPCDeath";
		public const string VOICE_ANGEL_DEATH				= "AngelDeath";
		
		/// <summary>
		/// Leopard and Elephent follow the Damage and Death naming of the NPC keys, with no
		/// numbered voice lines.
		/// </summary>
		public const string VOICE_LEOPARD_DAMAGE			= "LeopardDamage";
		public const string VOICE_LEOPARD_DEATH				= "LeopardDeath";
		public const string VOICE_ELEPHENT_DAMAGE			= "ElephentDamage";
		public const string VOICE_ELEPHENT_DEATH			= "ElephentDeath";
	}
}
