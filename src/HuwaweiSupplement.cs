/*
 * Huawei asks the Java class com.unity.util.HuaweiDetailed for an order string. When the string is
 * not empty, it passes it to PayControl.PayListener with 1.
 */
using UnityEngine;

/// <summary>
/// 华为SDK 补单
/// </summary>
public class HuwaweiSupplement : MonoBehaviour
{
     static string str = string.Empty;
    public static void Huawei()
    {
        Debug.LogError("进入到华为补单:"+str);
       using (AndroidJavaClass jc = new AndroidJavaClass("com.unity.util.HuaweiDetailed"))
       {
           Debug.LogError("javaclass：" + jc);
           str = jc.CallStatic<string>("HuaWaiMsg");
           if (!string.IsNullOrEmpty(str))
           {
               PayControl.Instance.PayListener(str,1);
           }
       }
        Debug.LogError("订单数据"+str);

    }
}
