using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared setup: a fresh engine stand-in for every test.
static class Play
{
    public static void Reset()
    {
        PlayerLoop.Reset();
        PayControl.Instance.willPay = false;
        PayControl.Instance.lastOrder = null;
        AndroidJavaClass.pendingOrders.Clear();
    }

    // Loads the scene through the stand-in assets; its scripts' Start runs on the next frame.
    public static void Enter(string scene)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        PlayerLoop.Step();
    }

    public static object[] Popup(string name) => PopupManager.Instance.IsOpenPopup(name) ? PopupManager.Instance.FindSavePrefab(name).GetComponent<BasePopup>().arg : null;

    public static AccountData.AccountDataInfo Account => DataManager.Instance.GetAccountData;

    public static int Logged(string text) => Debug.log.Count(l => l != null && l.Contains(text));
}
