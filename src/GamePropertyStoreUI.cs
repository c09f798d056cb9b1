/*
 * Holds two text meshes for the store display and has no behaviour of its own.
 */
using UnityEngine;

public class GamePropertyStoreUI : MonoBehaviour
{
	public tk2dTextMesh myRayText;
	public tk2dTextMesh myJewel;
}
