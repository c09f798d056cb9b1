/*
 * Start hides GiftbagBtn1 when the PlayerPrefs key "Gif" is 1. MSmallGiftBag calls GiftBag with
 * 15, clears CloseBox and saves. It relies on Start having cached dataManager.
 */
using UnityEngine;

public class MinGiftbag : MonoBehaviour {
    private DataManager dataManager;
    public GameObject GiftbagBtn1;//幸运小礼包界面
    // Use this for initialization
    void Start()
    {
        dataManager = DataManager.Instance;
        if (PlayerPrefs.GetInt("Gif") == 1)
        {
            GiftbagBtn1.SetActive(false);
        }
    }
    //幸运小礼包
    public void MSmallGiftBag()
    {
        Debug.Log("幸运小礼包弹礼包");

      dataManager.GiftBag(15,null,null);
        DataManager.Instance.GetAccountData.CloseBox = false;
       DataManager.Instance.SaveToPlayerPrefabs();
    }
}
