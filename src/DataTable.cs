/*
 * Plain data classes that Json.NET fills from the DataTable text asset: one list of rows per
 * table, the card-flip prizes, and a key-to-text map for DataManager.GetString. Callers use both
 * row positions and Index ids; for example, PilotManager finds the row whose Index equals the
 * account's main pilot.
 */
using System.Collections.Generic;
using UnityEngine.DataTable;

// The game's tables, read from Resources/DataTable.json.
public class DataTable
{
	public class ST_CHARACTER
	{
		public int Index;
		public string PilotName;
	}

	public class ST_UPGRADE_PILOT
	{
		public class Level
		{
			public string[] UI;
		}

		public Level Fuel;
		public Level Power;
	}

	public class ST_EVERYDAYATTEND
	{
		public int Index;
		public bool GiftState;
		public int Character;
		public int WeaponParts;
		public int Jewel;
		public List< int > MaterialIndex;
		public int MaterialCount;
		public int Max;
		public int Shield;
		public int Revive;
		public int Skill;
		public List< string > IconName;
		/// <summary>
		/// AttendSubPopup reads Description and IconName side by side by position, one entry per
		/// reward text.
		/// </summary>
		public List< string > Description;
	}

	public class ST_CONSTANT_VALUE
	{
		public List< int > LobbyPresent;
	}

	public class ST_PACKAGE
	{
		public int Index;
	}

	public List< ST_CHARACTER > st_character;
	public List< ST_UPGRADE_PILOT > st_upgrade_pilot;
	public List< ST_EVERYDAYATTEND > st_everydayattend;
	public List< ST_CONSTANT_VALUE > st_constant_value;
	public List< ST_PACKAGE > st_package;
	public List< CardInfo > CardInfos;
	public Dictionary< string, string > strings;
}

namespace UnityEngine.DataTable
{
	// One card-flip prize: Index is the prize category 0-5, Type 0 endless or 1 story.
	public class CardInfo
	{
		public int Index;
		public int Type;
		public int Prob;
		public int payCode;
		public List< string > IconName;
		public int GoodsCount;
	}
}
