/*
 * Holds the created unit objects; DestroyAll destroys each one and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitControlManager : MonoBehaviour
{
	public List< GameObject > units = new List< GameObject >();

	public void DestroyAll()
	{
		foreach( GameObject unit in units )
		{
			Destroy( unit );
		}
		units.Clear();
	}
}
