/// <summary>
/// A BasePopup subclass that adds nothing of its own.
/// </summary>
public class myPackageStorePopup : BasePopup
{
}
