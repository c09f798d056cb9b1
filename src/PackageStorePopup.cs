/// <summary>
/// A popup for which a package counts as bought when the account's package list holds its index.
/// </summary>
public class PackageStorePopup : BasePopup
{
	public enum PACKAGE_STATE { SOLO }

	public bool PackageBuyState( int index )
	{
		return DataManager.Instance.GetAccountData.packageList.Contains( index );
	}
}
