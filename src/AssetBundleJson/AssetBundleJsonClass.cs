/*
 * Data classes that mirror nested JSON-style documents for game, store and patch versions, patch
 * lists, file sizes, a schedule and event switches, plus an empty MonoBehaviour. Each group has
 * the same three-level shape: a root object with a rows field, whose row field holds either a
 * single row object or an array of rows. Every leaf value is kept as a string, so versions, sizes,
 * dates and switch values must be parsed by whoever reads them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace AssetBundleJson
{
	/// <summary>
	/// Component whose only method is an empty Start, so attaching it to a GameObject has no
	/// runtime effect.
	/// </summary>
	public class AssetBundleJsonClass : MonoBehaviour
	{
		private void Start()
		{
		}
	}

	#region Json Class
	#region Game Version Update
	public class GameVersionOriginal
	{
		public GameVersionRows rows;
	}

	public class GameVersionRows
	{
		public GameVersionRow row;
	}

	public class GameVersionRow
	{
		public string androidGameVersion;
		public string iosGameVersion;
		public string EditorGameVersion;
	}
	#endregion

	#region Store Version
	public class StoreVersionOriginal
	{
		public StoreVersionRows rows;
	}

	public class StoreVersionRows
	{
		public StoreVersionRow row;
	}

	public class StoreVersionRow
	{
		public string Version;
	}
	#endregion

	#region Patch Version
	public class PatchVersionOriginal
	{
		public PatchVersionRows rows;
	}

	public class PatchVersionRows
	{
		public PatchVersionRow row;
	}

	public class PatchVersionRow
	{
		public string Version;
	}
	#endregion

	#region Patch List
	public class PatchListOriginal
	{
		public PatchListRows rows;
	}

	public class PatchListRows
	{
		/// <summary>
		/// An array, unlike the single-row version groups, so one document can list many entries,
		/// each pairing a name with a version and a bundle ID.
		/// </summary>
		public PatchListRow[] row;
	}

	public class PatchListRow
	{
		public string Name;
		public string Version;
		public string BundleID;
	}
	#endregion

	#region Patch File Size
	public class PatchFileSizeOriginal
	{
		public PatchFileSizeRows rows;
	}

	public class PatchFileSizeRows
	{
		public PatchFileSizeRow[] row;
	}

	public class PatchFileSizeRow
	{
		public string Name;
		/// <summary>
		/// Size is held as text under the KB field and must be parsed before any arithmetic.
		/// </summary>
		public string KB;
	}
	#endregion

	#region Infinity Schedule
	public class InfinityScheduleOriginal
	{
		public InfinityScheduleRows rows;
	}
	
	public class InfinityScheduleRows
	{
		public InfinityScheduleRow[] row;
	}
	
	public class InfinityScheduleRow
	{
		public string ID;
		public string Year;
		public string Month;
		public string Day;
		public string InfinityWarNumber;
		public string infinityDifficulty;
	}
	#endregion
	
	#region EventSwitch
	public class EventSwitchOriginal
	{
		public EventSwitchRows rows;
	}

	public class EventSwitchRows
	{
		public EventSwitchRow row;
	}

	public class EventSwitchRow
	{
		public string EventState;
		public string EquipUpgrade;
		public string ExpUp;
		public string LorrovioPackage;
		public string LorrovioCharacterBuyFeelMark;
		public string HalloweenEvent;
		public string Collaboration;
	}
	#endregion
	#endregion
}
