// Stand-in for the pay/ad/exit SDK bridge, not the SDK: no billing, advert or exit dialog service.
// Billing answers unpaid unless a test's own call sets willPay; adverts and exits are only logged.
using System;
using UnityEngine;

public class PayControl
{
    public static PayControl Instance { get; } = new PayControl();
    public bool willPay;
    public string lastOrder;

    public void Pay(string payCode, string price, string count, string objectName, string a, string b, string c, Action<bool, string, string> callback)
    {
        Debug.Log("Pay " + payCode + " " + price + (willPay ? " paid" : " unpaid"));
        callback(willPay, string.Empty, string.Empty);
    }

    public void ShowAD(int slot) => Debug.Log("ShowAD " + slot);

    public void OnExit()
    {
        Debug.Log("PayControl.OnExit");
        Application.Quit();
    }

    public bool GetMusicState() => true;

    public void PayListener(string order, int type)
    {
        Debug.Log("PayListener " + order + " " + type);
        lastOrder = order;
    }
}
