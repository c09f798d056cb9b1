using UnityEngine;

public class StepManager : MonoBehaviour
{
	public static StepManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	// Only the stage step changes the lobby: it shows the stage title.
	public void StepUpdate()
	{
		if( DataManager.Instance.GetStepData.mainMenuStep == GlobalData.MAINMENU_STEP.GO_STAGESELECT )
		{
			MainMenuScene.Instance.stageStepManager.StageTitleActive( true );
		}
	}
}
