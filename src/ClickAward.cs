/*
 * Keeps a daily diamond-reward counter in PlayerPrefs and shows ad 16 for each claim. Awake keeps
 * the object across scene loads. When the stored day key differs from today's, it stores today's
 * key and resets the count to 0. GetAwardDiamond shows o2 once the claims run out, and GetDiamond
 * adds 1000 jewels and shows o1.
 */
using UnityEngine;
using System;
using GlobalData;

public class ClickAward : MonoBehaviour
{
    private string sametime;
    //获取钻石大能猫
    public GameObject o1;
    //领取完提示
    public GameObject o2;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Day key made of the year and the two-digit month and day joined together. TimeRecord
        // compares it with the key stored under "TimeAward".
        sametime=DateTime.Now.Year.ToString()+DateTime.Now.Month.ToString("00")+DateTime.Now.Day.ToString("00");
        TimeRecord();
    }
    // Update is called once per frame
    void Update()
    {
        // The X key shows o1 directly, without any claim.
        if (Input.GetKeyDown(KeyCode.X))
        { 
                o1.SetActive(true);       
        }
    }
    private void TimeRecord()
    {
        Debug.Log(sametime);
        if (!sametime.Equals(PlayerPrefs.GetString("TimeAward")))
        {
            Debug.Log("进来，存储当天时间");
            PlayerPrefs.SetString("TimeAward", sametime);
            PlayerPrefs.SetInt("awarddiamond", 0);
        }
    }
    /// <summary>
    /// 判断是否领取完了钻石大额度
    /// </summary>
    public  void GetAwardDiamond()
    {      
        if (!IsAwardDiamond())
        {
            Debug.LogError("已经领取完");
            o2.SetActive(true);
        }
    }
    /// <summary>
    /// true为可领取，false为领取完
    /// </summary>
    /// <returns></returns>
    private  bool IsAwardDiamond()
    {
        int i = PlayerPrefs.GetInt("awarddiamond");
        // Counts 0 through 4 each show the ad and add one, which allows five claims a day. A
        // stored 3 logs 1 remaining and saves 4, and a count of 5 or more returns false.
        if (i == 4)
        {
            Debug.LogError("领取钻石,领取次数还有:" + 0);
            PayControl.Instance.ShowAD(16);
            i++;
            PlayerPrefs.SetInt("awarddiamond", i);
            return true;
        }
        else
        {
            if (i < 5)
            {
                Debug.LogError("领取钻石,领取次数还有:" + (4 - i));
                PayControl.Instance.ShowAD(16);
                i++;
                PlayerPrefs.SetInt("awarddiamond", i);
                return true;

            }
        }
        return false;
    }
    public void GetDiamond(string str)
    {
        Debug.LogError("进到Get钻石");
        DataManager.Instance.GetAccountData.SaveJewel(1000);
        o1.SetActive(true);
    }
}
