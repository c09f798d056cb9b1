/*
 * A day button that shows its 1-based day, is checked when its 0-based index is below the
 * account's everydayIndex, and passes that index to the click callback.
 */
using System;
using UnityEngine;

// One day of the attendance popup.
public class AttendDayItem : MonoBehaviour
{
	public tk2dTextMesh dayText;
	public GameObject check;
	private int index;
	private Action< int > onClick;

	public void Create( int index, Action< int > onClick )
	{
		this.index = index;
		this.onClick = onClick;
		dayText.text = ( index + 1 ).ToString();
		check.SetActive( index < DataManager.Instance.GetAccountData.dateData.everydayIndex );
	}

	private void OnClick()
	{
		onClick( index );
	}
}
