/*
 * Drives the card-flip reward panel through its prefab. Each test builds the panel with Panel,
 * taps or messages the cards, steps frames, and then reads the card texts, popups and account.
 * Picking reveals the chosen card first and the rest later. Buy-all credits only when PayControl
 * agrees to pay. The pool follows the player mode, and the draw maps a random value onto
 * cumulative prize weights.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CardTests
{
    // The panel as its opener leaves it: instantiated, the pool loaded, cards laid out and touchable.
    static CardManager Panel(AccountData.PlayerMode mode, bool onlyFirstPrize = false)
    {
        Play.Reset();
        Play.Enter("MainMenu");
        Play.Account.playerMode = mode;
        if (onlyFirstPrize)
            foreach (var info in DataManager.Instance.dataTable.CardInfos.Where(c => c.Index != 0)) info.Prob = 0;
        var panel = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CardPanel"))).GetComponent<CardManager>();
        panel.LoadCardInfo();
        PlayerLoop.Step(120);
        return panel;
    }

    /// <summary>
    /// A card counts as touchable while its BoxCollider is enabled; once one card is picked, the
    /// panel disables every collider.
    /// </summary>
    static bool Touchable(CardControl card) => card.GetComponent<BoxCollider>().enabled;

    [Fact]
    public void CardFlip_PickRevealsConfirmsAndCreditsThenCancelDestroys()
    {
        var panel = Panel(AccountData.PlayerMode.StageMode, onlyFirstPrize: true);
        Assert.Equal("6", panel.Price.text);
        Assert.Equal(6, panel.cards.Length);
        Assert.All(panel.cards, c => Assert.True(Touchable(c)));

        Assert.True(Scenes.Tap("Card(Clone)"));
        Assert.True(panel.HaveSelect);
        Assert.All(panel.cards, c => Assert.False(Touchable(c)));
        // Twenty frames in, only the picked card shows its count; the others still read empty
        // until the later step.
        PlayerLoop.Step(20);
        Assert.Equal("x50", panel.cards[0].countText.text);
        Assert.Equal("", panel.cards[1].countText.text);
        PlayerLoop.Step(110);
        // Tap hits the first card, so prize 0 stays in slot 0 and the rest fill in order; compare
        // the 1,2,3,0,4,5 layout when slot 3 is picked.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, panel.cards.Select(c => c.cardInfo.Index));
        Assert.Equal("x20", panel.cards[1].countText.text);
        Assert.Equal(new object[] { "icon_jewel", "x50" }, Play.Popup("PurchaseConfirm"));
        Assert.Equal(50u, Play.Account.jewel.Value);

        Assert.True(Scenes.Tap("BtnCancel"));
        PlayerLoop.Step(40);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see.
        Assert.True(panel == null);
    }

    [Fact]
    public void CardFlip_BuyAllUnpaidCreditsNothing()
    {
        var panel = Panel(AccountData.PlayerMode.StageMode);
        Assert.True(Scenes.Tap("BtnGetAll"));
        // Without willPay the purchase is refused: one unpaid log line, no jewels, no reward
        // popup, and the button stays up.
        Assert.Equal(1, Play.Logged("unpaid"));
        Assert.Equal(0u, Play.Account.jewel.Value);
        Assert.Null(Play.Popup("RewardConfirm"));
        Assert.True(panel.BtnGetAll.activeSelf);
    }

    [Fact]
    public void CardFlip_BuyAllAfterPickCreditsEachCategoryWithItsOwnCard()
    {
        var panel = Panel(AccountData.PlayerMode.StageMode, onlyFirstPrize: true);
        panel.cards[3].gameObject.SendMessage("OnClick");
        PlayerLoop.Step(130);
        // The pick moved prize 0 into slot 3, and prizes 1 to 5 filled the other slots in order.
        Assert.Equal(new[] { 1, 2, 3, 0, 4, 5 }, panel.cards.Select(c => c.cardInfo.Index));

        PayControl.Instance.willPay = true;
        Assert.True(Scenes.Tap("BtnGetAll"));
        var account = Play.Account;
        Assert.Equal(10, account.GetMaterial(1));
        Assert.Equal(3, account.GetMaterial(3));
        Assert.Equal(30u, account.RatText.Value);
        // The 120 adds the pick's 50 to the 70 that buy-all credits.
        Assert.Equal(50u + 50 + 20, account.jewel.Value);
        Assert.Equal(new object[] { "icon_orb", "x20" }, Play.Popup("RewardConfirm"));
        Assert.False(account.CloseBox);
        Assert.False(panel.BtnGetAll.activeSelf);
    }

    [Theory]
    [InlineData(AccountData.PlayerMode.Endless, 0)]
    [InlineData(AccountData.PlayerMode.BossMode, 1)]
    public void CardPool_FollowsThePlayerMode(AccountData.PlayerMode mode, int type)
    {
        var panel = Panel(mode);
        PayControl.Instance.willPay = true;
        Scenes.Tap("BtnGetAll");
        Assert.All(panel.cards, c => Assert.Equal(type, c.cardInfo.Type));
    }

    [Fact]
    public void CardDraw_EachValueGivesThePrizeWhoseShareHoldsIt()
    {
        var panel = Panel(AccountData.PlayerMode.StageMode);
        int[] probs = DataManager.Instance.dataTable.CardInfos.Where(c => c.Type == 1).Select(c => c.Prob).ToArray();
        var seen = new HashSet<int>();
        // Seeds are tried until every value from 0 to sum-1 has been seen, capped at 20000 so the
        // loop always ends.
        for (int seed = 0; seen.Count < probs.Sum() && seed < 20000; seed++)
        {
            UnityEngine.Random.seed = seed;
            int value = UnityEngine.Random.Range(0, probs.Sum());
            if (!seen.Add(value)) continue;
            int prize = 0;
            // Walks the running total of weights until it passes value. With weights 5, 3, 2 and
            // value 6, share goes 5 then 8, so prize ends at 1.
            for (int share = probs[0]; value >= share; share += probs[++prize]) { }
            // Reseeding lets the panel's own draw start from the same random state that produced
            // value.
            UnityEngine.Random.seed = seed;
            panel.setSelectIndex(0);
            Assert.Equal(prize, panel.cards[0].cardInfo.Index);
        }
        Assert.Equal(probs.Sum(), seen.Count);
    }

    [Fact]
    public void CardFaces_HiddenWhileTheCardFacesAway()
    {
        var panel = Panel(AccountData.PlayerMode.StageMode);
        Assert.False(panel.cards[0].icon.enabled);
        Scenes.Tap("Card(Clone)");
        PlayerLoop.Step(15);
        Assert.True(panel.cards[0].icon.enabled);
        Assert.True(panel.cards[0].countText.enabled);
        Assert.False(panel.cards[1].icon.enabled);
    }
}
