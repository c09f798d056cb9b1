/*
 * Runs a card-flip prize draw. Start builds one card per cardPos entry and, after 1.5 seconds,
 * shrinks them toward center with touch turned off. LoadCardInfo must run before a pick: it fills
 * CardsInfo with the table rows whose Type matches the player mode and sums their weights.
 * setSelectIndex draws a weighted prize for the picked card and spreads the other prizes over the
 * remaining cards. Two seconds later it opens a purchase popup and credits the pick through
 * AddData. getAll starts a payment whose SDKBuy callback credits the first six cards, and
 * CloseObject fades the sprites and then destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.DataTable;
using System;
using GlobalData;

public class CardManager : MonoBehaviour
{
    public CardControl[] cards;
    /// <summary>
    /// Set in Start, so Instance returns null until Start has run. If several managers exist, the
    /// last one to start wins.
    /// </summary>
    private static CardManager _instance;
    /// <summary>
    /// Stays -1 until setSelectIndex runs, and showBtnGetAll uses it to index cards.
    /// </summary>
    private int selectIndex = -1;
    public bool HaveSelect;
    public Transform center;
    public Vector3[] cardPos;
    public GameObject CardPrefab;
    public GameObject freeGet;
    public GameObject BtnGetAll;
    public GameObject BtnCancel;
    /// <summary>
    /// Has cardPos.Length slots. Slots stay null when fewer table rows match the mode.
    /// </summary>
    CardInfo[] CardsInfo;
    /// <summary>
    /// Sum of the Prob weights of the rows taken by LoadCardInfo, and the exclusive upper bound of
    /// the draw. It is only added to, so each LoadCardInfo call adds to the earlier total.
    /// </summary>
    private int CountProb;
    /// <summary>
    /// Picks which IconName entry is shown and, for category 2, which item AddData grants.
    /// </summary>
    public int IconNameNumber;
    private int CountPayCode;
    /// <summary>
    /// Stays true until a card is picked. SDKBuy reveals every card only while it is still true.
    /// </summary>
    private bool open = true;
    public static CardManager Instance
    {
        get
        {
            return _instance;
        }

    }
    // Use this for initialization
    void Start()
    {
        _instance = this;
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }
    IEnumerator MoveToCenter()
    {
        // Waits first so the cards sit at their spread positions for 1.5 seconds before they
        // shrink toward center.
        yield return new WaitForSeconds(1.5f);
        HaveSelect = false;
        foreach (var card in cards)
        {
            card.transform.localEulerAngles = new Vector3(0, 0, 0);
            card.moveToCenter();//翻牌前的缩小移动，
            // Touch stays off until something calls setTouchEnable(true).
            card.setTouchEnable(false);
        }
    }
    public  GamePropertyStoreUI gamePropertyStoreUI;
    void Init()
    {
        cards = new CardControl[cardPos.Length];
        for (int i = 0; i < cardPos.Length; i++)
        {
            GameObject card = Instantiate(CardPrefab) as GameObject;
            // Parenting to the BG child makes the cardPos entries positions relative to BG.
            card.transform.parent = transform.FindChild("BG");
            card.transform.localPosition = cardPos[i];
            card.transform.localScale = new Vector3(0.9f,0.9f,1);
            cards[i] = card.GetComponent<CardControl>();
            cards[i].cardIndex = i;
            cards[i].centerPos = center;
        }
        StartCoroutine(MoveToCenter());
    }
    /// <summary>
    /// 加载奖池信息
    /// </summary>
    /// <param name="type">0 无尽  1 剧情  </param>
    public void LoadCardInfo(int type = 0)
    {
        DataManager dataManager = DataManager.Instance;
        // CardPrice is parsed as an integer and divided by 100 with integer division, so "600"
        // shows 6 and "650" also shows 6. int.Parse throws on a non-numeric string.
        Price.text = (int.Parse(GiftConfig.Instance.CardPrice) / 100).ToString();
        // The type argument is always overwritten: Endless mode gives 0 and any other mode gives
        // 1.
        if (dataManager.GetAccountData.playerMode == AccountData.PlayerMode.Endless)
        {
            type = 0;
        }
        else
        {
            type = 1;
        }
        mtype = type;
        Debug.Log("模式。。。。" + type);
        CardsInfo = new CardInfo[cardPos.Length];
        // Scans the table in order and keeps the first cardPos.Length rows whose Type matches.
        // With six positions and eight matching rows, only the first six are used and summed.
        for (int i = 0, index = 0; i < DataManager.Instance.dataTable.CardInfos.Count && index < cardPos.Length; i++)
        {
            if (DataManager.Instance.dataTable.CardInfos[i].Type == type)
            {
                CardsInfo[index++] = DataManager.Instance.dataTable.CardInfos[i];
                CountProb += DataManager.Instance.dataTable.CardInfos[i].Prob;
                CountPayCode += DataManager.Instance.dataTable.CardInfos[i].payCode;
            }
        }

    }
    public  tk2dTextMesh Price;
    public void setSelectIndex(int index)
    {
        Debug.Log(index);
        // Cleared first so a later successful purchase does not reveal the cards again.
        open = false;
        selectIndex = index;
        int prizeIndex =0;
           // The upper bound is exclusive, so value runs from 0 to CountProb-1. With Probs 10, 20
           // and 70: values 0–9 give card 0, 10–29 give card 1, and 30–99 give card 2.
           int value = UnityEngine.Random.Range(0, CountProb);
           int temp = 0;
           Debug.Log("selectIndex...." + selectIndex);
           // If value never falls below the running total, prizeIndex stays 0.
           for (int i = 0; i < CardsInfo.Length; i++)
           {
               temp += CardsInfo[i].Prob;
               if (value < temp)
               {
                   prizeIndex = i;
                   break;
               }
           }

        Debug.Log(prizeIndex);
            if (prizeIndex == 2)
            {
                // The upper bound is exclusive, so IconNameNumber gets a value from 0 to 3.
                IconNameNumber = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                IconNameNumber = 0;
            }
       
        int index1 = 0;

        // The picked card gets the drawn prize. The other cards fill in order while skipping
        // prizeIndex, so each prize appears once. With six cards and prizeIndex 2, they get prizes
        // 0, 1, 3, 4 and 5.
        for (int i = 0; i < cards.Length; i++)
        {
            if (i == index)
            {
                cards[i].setShowInfo(CardsInfo[prizeIndex]);
               
                // Started on the card's own MonoBehaviour. The picked card gets 0f as the first
                // argument and the others get 1f.
                cards[i].StartCoroutine(cards[i].showCardInfo(0f, 10,0.8f));     
            }
            else
            {
                if (index1 == prizeIndex)
                {
                    index1++;
                }
                cards[i].setShowInfo(CardsInfo[index1++]);
                
                cards[i].StartCoroutine(cards[i].showCardInfo(1f,10,0.8f));

            }
        }
        StartCoroutine(showBtnGetAll());
    }
    IEnumerator showBtnGetAll()
    {
        // After 2 seconds, hides freeGet, shows both buttons, opens the popup for the picked card
        // and credits it.
        yield return new WaitForSeconds(2f);
        freeGet.SetActive(false);
        BtnGetAll.SetActive(true);
        BtnCancel.SetActive(true);
        Debug.Log("IconNameNumber..." + IconNameNumber + ", selectIndex" + selectIndex);
        Debug.Log("....." + cards[selectIndex].cardInfo.Index);
        // The picked card always holds CardsInfo[prizeIndex], so IconNameNumber refers to that
        // card's own IconName list.
        PopupManager.Instance.OpenPurchaseConfirmPopup(cards[selectIndex].cardInfo.IconName[IconNameNumber], "x" + cards[selectIndex].cardInfo.GoodsCount);

        int index = cards[selectIndex].cardInfo.Index;
        int GoodsCount = cards[selectIndex].cardInfo.GoodsCount;
        // Credits the category in cardInfo.Index with the GoodsCount shown on the card.
        AddData(index, GoodsCount);
    }
    int mtype;
    public void setTouchEnable(bool enable)
    {
        foreach (CardControl card in cards)
        {
            // Skips empty slots in cards.
            if (null != card)
            {
                card.setTouchEnable(enable);
            }
        }
    }
    public void getAll()
    {
        Debug.Log("CardPayCode..." + GlobalData.GiftConfig.Instance.CardPayCode);
        Debug.Log("CardPayCode..." + GlobalData.GiftConfig.Instance.CardPrice);
        // SDKBuy is the callback that receives the payment result.
        PayControl.Instance.Pay(GlobalData.GiftConfig.Instance.CardPayCode, GlobalData.GiftConfig.Instance.CardPrice, "1", this.name, string.Empty, string.Empty, string.Empty, SDKBuy);
        DataManager.Instance.SaveToPlayerPrefabs();
    }
    public void CloseObject()
    {
        StartCoroutine(FadeOut(0.5f));
    }


    /// <summary>
    /// Each frame, curTime grows by smoothDeltaTime divided by delatTime, and the alpha of every
    /// child sprite is lerped from 1 to 0. At about 60 fps with 0.5, it grows about 0.033 a frame,
    /// so the fade takes about 30 frames before Destroy.
    /// </summary>
    IEnumerator FadeOut(float delatTime)
    {
        float curTime = 0.0f;
        while (curTime <= 1.0f)
        {
            yield return null;
            curTime += Time.smoothDeltaTime / delatTime;
            // By default GetComponentsInChildren returns only active children, so inactive sprites
            // keep their alpha.
            foreach (tk2dSprite render in transform.GetComponentsInChildren<tk2dSprite>())
            {
                try
                {
                    Color color = render.GetComponent<tk2dSprite>().color;
                    color.a = Mathf.Lerp(1, 0.0f, curTime);

                    render.GetComponent<tk2dSprite>().color = color;
                }
                catch (Exception e)
                {
                    render.enabled = false;
                    Debug.Log(e);
                    // Rethrowing ends the coroutine, so Destroy is not reached in that case.
                    throw;
                }
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    ///计数
    /// </summary>
    /// <param name="index"></param>
    /// <param name="goodsCount"></param>
    private void AddData(int index, int goodsCount)
    {
        DataManager dataManager = DataManager.Instance;
        // Both material totals are read and increased first, but only the one that matches index
        // is written back.
        int material1 = dataManager.GetAccountData.GetMaterial(1);
        int material3 = dataManager.GetAccountData.GetMaterial(3);
        material1 += goodsCount;
        material3 += goodsCount;
        // index is the prize category. Cases 0 and 1 both add goodsCount jewels, and any value
        // outside 0 to 5 grants nothing but still saves.
        switch (index)
        {
            case 0:      //钻石
                dataManager.GetAccountData.SaveJewel(goodsCount);
                break;

            case 1:      //无双宝珠（2级）
                dataManager.GetAccountData.SaveJewel(goodsCount);
                break;

            case 2:      //道具

                // Grants exactly one of the item chosen by IconNameNumber, whatever goodsCount is.
                if (IconNameNumber == 0)
                {
                    
                    dataManager.GetAccountData.itemData.shopItem[1].Value += 1;          //盾牌
                }
                if (IconNameNumber == 1)
                {
                    dataManager.GetAccountData.itemData.shopItem[0].Value += 1;          //次元性
                }
                if (IconNameNumber == 2)
                {
                    dataManager.GetAccountData.itemData.respawnCount.Value += 1;          //干拌药
                }
                if (IconNameNumber == 3)
                {
                    dataManager.GetAccountData.itemData.skillChargeCount.Value += 1;          //奥义瓶
                }
                if (IconNameNumber == 4)
                {
                    dataManager.GetAccountData.itemData.shopItem[2].Value += 1;          //时光宝珠
                }

                break;

            case 3:      //鱼

                dataManager.GetAccountData.SetMaterial(1, material1);     //普鱼
                break;

            case 4:     //神龙鱼

                dataManager.GetAccountData.SetMaterial(3, material3);     //神龙鱼
                break;

            case 5:      //芝麻
                dataManager.GetAccountData.SaveRatText(goodsCount);

                break;
        }

        // The UI text is updated only when a store UI is assigned.
        if (gamePropertyStoreUI != null)
        {

            //给UI文字同步数据
            gamePropertyStoreUI.myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
            gamePropertyStoreUI.myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();

        }
        // Saves after every credit, so SDKBuy saves once for each card.
        DataManager.Instance.SaveToPlayerPrefabs();
    }
    private void SDKBuy(bool success, string ssid, string pbid)
    {
        DataManager dataManager = DataManager.Instance;
        Debug.Log("购买。。。");
        if (!success)
        {
            return;
        }
        if (success)
        {
            BtnCancel.SetActive(true);
            Debug.Log("是否再翻牌。。。" + open);

            // When no card was picked, each card gets its own CardsInfo slot in order, since
            // CardsInfo has one slot per card.
            if (open)
            {
                for (int i = 0, index1 = 0; i < cards.Length; i++)
                {
                        cards[i].setShowInfo(CardsInfo[index1++]);

                        cards[i].StartCoroutine(cards[i].showCardInfo(1f, 10, 0.8f));
                }
            }
            // Awards each card's own category with the count shown on it. This assumes at least
            // six cards.
            for (int i = 0; i < 6; i++)
            {
                AddData(cards[i].cardInfo.Index, cards[i].cardInfo.GoodsCount);
                // Queues one reward entry with the first icon and the count for each card.
                dataManager.GetGlobalGameData.SetRewardContentsData(cards[i].cardInfo.IconName[0], cards[i].cardInfo.GoodsCount.ToString(), 0, 0);
            }
            Debug.Log("弹框的数量。。。。。" + dataManager.GetGlobalGameData.rewardContentsDataQueue.Count);
            // Only one queued entry is dequeued and shown here, and the rest stay in the queue.
            if (dataManager.GetGlobalGameData.rewardContentsDataQueue.Count > 0)
            {
                GlobalData.ReceiveContentsData rewardData = dataManager.GetGlobalGameData.rewardContentsDataQueue.Dequeue();
                PopupManager.Instance.OpenPopup("RewardConfirm", buttonCallback: null, initCallback: null, data: new object[] { rewardData.iconImgName, "x" + rewardData.desc });
            }

            DataManager.Instance.GetAccountData.CloseBox = false;
            // Hides Get All after a successful payment.
            BtnGetAll.SetActive(false);
           
            if (gamePropertyStoreUI != null)
            {
                //给UI文字同步数据
                gamePropertyStoreUI.myRayText.text = DataManager.Instance.GetAccountData.RatText.Value.ToString();
                gamePropertyStoreUI.myJewel.text = DataManager.Instance.GetAccountData.jewel.Value.ToString();

            }
        }


    }

}
