/*
 * Shows or hides the stage title object; Init hides it.
 */
using UnityEngine;

public class StageStepManager : MonoBehaviour
{
	public GameObject stageTitle;

	public void Init()
	{
		StageTitleActive( false );
	}

	public void StageTitleActive( bool show )
	{
		stageTitle.SetActive( show );
	}
}
