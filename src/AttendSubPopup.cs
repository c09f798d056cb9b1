using System;
using UnityEngine;

// Shows the rewards of one attendance day.
public class AttendSubPopup : MonoBehaviour
{
	public tk2dTextMesh[] rewardText;
	private Action close;

	public void Open( int index, Action close )
	{
		this.close = close;
		DataManager data = DataManager.Instance;
		DataTable.ST_EVERYDAYATTEND day = data.dataTable.st_everydayattend[ index ];
		for( int i = 0; i < rewardText.Length; ++i )
		{
			rewardText[ i ].text = data.GetString( day.Description[ i ] ) + Cnt( index, day.IconName[ i ] );
		}
		gameObject.SetActive( true );
	}

	private void OnClose()
	{
		gameObject.SetActive( false );
		close();
	}

	// " x" and the count that row day gives for the reward with that icon; "" for none.
	public string Cnt( int day, string iconName )
	{
		DataTable.ST_EVERYDAYATTEND row = DataManager.Instance.dataTable.st_everydayattend[ day ];
		int count = 0;
		switch( iconName )
		{
		case "icon_jewel": count = row.Jewel; break;
		case "icon_material": count = row.MaterialCount; break;
		case "icon_max": count = row.Max; break;
		case "icon_shield": count = row.Shield; break;
		case "icon_revive": count = row.Revive; break;
		case "icon_skill": count = row.Skill; break;
		}
		return count == 0 ? "" : " x" + count;
	}
}
