/*
 * Session data and enums shared through DataManager: the reward queue, the store and scene flags,
 * the menu steps, the selected stage and pilots, and gift pricing in GiftConfig's static instance.
 */
using System.Collections.Generic;

namespace GlobalData
{
	public enum MAINMENU_STEP { LOBBY, OPEN_UPGRADEPOPUP, GO_STAGESELECT }

	public enum IN_MAINMENU_STEP { INLOBBY }

	public enum eSceneType { INIT_SCENE, MAINUI_SCENE }

	public class GiftConfig
	{
		public static readonly GiftConfig Instance = new GiftConfig();
		// In hundredths.
		public string CardPrice = "600";
		public string CardPayCode = "CARD_ALL";
	}

	public class ReceiveContentsData
	{
		public string iconImgName;
		public string desc;
		public int type;
		public int index;
	}

	public class GlobalGameData
	{
		public Queue< ReceiveContentsData > rewardContentsDataQueue = new Queue< ReceiveContentsData >();
		public bool packageStoreActive;
		public eSceneType currentSceneType;

		public void SetRewardContentsData( string iconImgName, string desc, int type, int index )
		{
			// The queue is first in, first out, so rewards come out in the order they were set.
			rewardContentsDataQueue.Enqueue( new ReceiveContentsData { iconImgName = iconImgName, desc = desc, type = type, index = index } );
		}
	}

	public class StepData
	{
		public MAINMENU_STEP mainMenuStep;
		public IN_MAINMENU_STEP inMainMenuStep;
	}

	public class InGameData
	{
		public int stageSelectIndex;
		public int mainCharIndex;
		public int subCharIndex;

		public void InGameInit()
		{
			// The chained assignment sets all three values to 0.
			stageSelectIndex = mainCharIndex = subCharIndex = 0;
		}

		public void SetTextPopup( tk2dSlicedSprite sprite, tk2dTextMesh text, string str )
		{
			text.text = str;
			// The width grows by 20 per character plus 40, and the height is kept: a 10-character
			// string gives a width of 240.
			sprite.dimensions = new UnityEngine.Vector2( str.Length * 20 + 40, sprite.dimensions.y );
		}
	}
}
