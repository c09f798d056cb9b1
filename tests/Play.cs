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

    public static int Logged(string text) => Debug.log.Count(l => l != null && l.Contains(text));
}
