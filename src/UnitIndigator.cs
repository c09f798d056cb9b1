/*
 * Shows a 1-based position over the count: row 0 of 3 reads 1/3.
 */
using UnityEngine;

public class UnitIndigator : MonoBehaviour
{
	public enum INDI { CHARACTER }

	public tk2dTextMesh text;

	public void Render( int index, int count, INDI type )
	{
		text.text = ( index + 1 ) + "/" + count;
	}
}
