/*
 * ShowAd only writes the given ad number to the error log.
 */
using UnityEngine;

public class ADControl : MonoBehaviour
{
    public static void ShowAd(int ad) 
    {
        Debug.LogError("进来广告节点："+ad);
    }
}
