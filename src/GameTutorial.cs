/// <summary>
/// Advances the tutorial by adding 1 to the saved step counter, then saves the account.
/// </summary>
public static class GameTutorial
{
	public static void NextStep()
	{
		DataManager data = DataManager.Instance;
		data.GetAccountData.tutorialComplete.Value += 1;
		data.SaveToPlayerPrefabs();
	}
}
