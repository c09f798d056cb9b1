/*
 * Holds the player's saved account as plain public fields, which DataManager writes to PlayerPrefs
 * as one JSON string. The helpers look up and add owned pilots and weapon parts, read and set
 * material counts, and add to the currency counters. DateTimeCheck ties the account to the
 * attendance table: it reads the table's row count through DataManager.Instance and saves the
 * whole account whenever the day changes.
 */
using System;
using System.Collections.Generic;

public class AccountData
{
	public enum PlayerMode { None, StageMode, BossMode, Endless }

	// The saved account; a new one owns pilot 1 in the main slot.
	public class AccountDataInfo
	{
		public class ChracterData
		{
			public int Index;
			public SafeUInt fuel;
			public SafeUInt power;
			public int star = 1;
		}

		public class ItemData
		{
			public SafeUInt[] shopItem = new SafeUInt[ 3 ];
			public SafeUInt respawnCount;
			public SafeUInt skillChargeCount;
		}

		public class DateData
		{
			public DateTime dateTime;
			// 1-based day of st_everydayattend.
			public uint everydayIndex;
			public bool todayAttend;
		}

		public class BossRaidData
		{
			public SafeUInt totalHightScore;
		}

		public SafeUInt tutorialComplete;
		public SafeUInt mainCharacterIndex = 1;
		public SafeUInt subCharacterIndex;
		public SafeUInt jewel;
		public SafeUInt RatText;
		public bool CloseBox;
		public bool showIntro;
		public bool mBGMSound_On = true;
		public PlayerMode playerMode;
		public ItemData itemData = new ItemData();
		public DateData dateData = new DateData();
		public BossRaidData bossRaidData = new BossRaidData();
		public List< ChracterData > characterList = new List< ChracterData > { new ChracterData { Index = 1 } };
		public List< int > weaponPartsList = new List< int >();
		public Dictionary< int, int > materialList = new Dictionary< int, int >();
		public List< int > packageList = new List< int >();

		public ChracterData FindCharacter( int index )
		{
			// Searches by the table Index, not by list position, and gives null when the pilot is
			// not owned.
			return characterList.Find( c => c.Index == index );
		}

		public bool FindCharacterFromList( int index )
		{
			return FindCharacter( index ) != null;
		}

		public void AddCharacterList( int index )
		{
			// Index 0 is never added and an owned index is not added twice, so the list holds each
			// pilot once.
			if( index != 0 && !FindCharacterFromList( index ) )
			{
				characterList.Add( new ChracterData { Index = index } );
			}
		}

		public bool FindWeaponPartsList( int index )
		{
			return weaponPartsList.Contains( index );
		}

		public void AddWeaponPartsList( int index )
		{
			if( index != 0 && !FindWeaponPartsList( index ) )
			{
				weaponPartsList.Add( index );
			}
		}

		public int GetFindCharacterStarCount( int index )
		{
			ChracterData find = FindCharacter( index );
			// An unowned pilot counts as 0 stars, while an owned one starts at 1.
			return find == null ? 0 : find.star;
		}

		public void SaveJewel( int count )
		{
			// Both sides convert implicitly to uint and the sum converts back to SafeUInt. Under
			// unchecked arithmetic a negative count wraps, so SaveJewel(-5) on 10 jewels leaves 5.
			jewel += ( uint )count;
		}

		public void SaveRatText( int count )
		{
			RatText += ( uint )count;
		}

		public int GetMaterial( int index )
		{
			int count;
			// TryGetValue leaves count at 0 when the index is missing, so an unknown material
			// reads as 0.
			materialList.TryGetValue( index, out count );
			return count;
		}

		public void SetMaterial( int index, int count )
		{
			// Overwrites rather than adds, and the indexer creates the entry if it is missing.
			materialList[ index ] = count;
		}

		public void SaveMainCharacterSlot( int index )
		{
			mainCharacterIndex = ( uint )index;
		}

		public void SaveSubCharacterSlot( int index )
		{
			subCharacterIndex = ( uint )index;
		}

		// True once on the first call of a new day: today is stored and the attendance day moves on,
		// back to 1 after the last table row.
		public bool DateTimeCheck()
		{
			// DateTime.Today has no time part, and a new account's default date never equals it,
			// so the first call always counts as a new day.
			if( dateData.dateTime == DateTime.Today )
			{
				return false;
			}

			DataManager data = DataManager.Instance;
			dateData.dateTime = DateTime.Today;
			// With a 7-row table, a new account's 0 becomes 1, 6 becomes 7, and 7 wraps back to 1.
			dateData.everydayIndex = dateData.everydayIndex >= data.dataTable.st_everydayattend.Count ? 1 : dateData.everydayIndex + 1;
			dateData.todayAttend = true;
			// Saves at once, so a restart on the same day finds today's date and returns false.
			data.SaveToPlayerPrefabs();
			return true;
		}
	}
}
