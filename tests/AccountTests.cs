/*
 * Checks how the account record fills its character and weapon part lists without any scene, then
 * enters the attendance scene and round-trips the account through the data manager's save and
 * load, comparing each stored value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void AddLists_IgnoreZeroAndRepeats()
    {
        var account = new AccountData.AccountDataInfo();
        account.AddCharacterList(0);
        account.AddCharacterList(2);
        account.AddCharacterList(2);
        account.AddWeaponPartsList(0);
        account.AddWeaponPartsList(4);
        account.AddWeaponPartsList(4);
        // Zero and a repeated index add nothing, and the expected 1 shows that a new account
        // already holds character 1.
        Assert.Equal(new[] { 1, 2 }, account.characterList.Select(c => c.Index));
        Assert.Equal(new[] { 4 }, account.weaponPartsList);
    }

    [Fact]
    public void SavedAccount_SurvivesSaveAndLoad()
    {
        Play.Reset();
        Play.Enter("AttendanceScene");
        var data = DataManager.Instance;
        var fresh = data.GetAccountData;
        data.LoadToPlayerPrefabs();
        // Loading right after entering the scene keeps the same account object rather than
        // replacing it.
        Assert.Same(fresh, data.GetAccountData);

        fresh.AddCharacterList(3);
        fresh.FindCharacter(3).fuel = 2;
        fresh.SaveJewel(70);
        fresh.SetMaterial(3, 4);
        fresh.itemData.shopItem[2] = 2;
        fresh.playerMode = AccountData.PlayerMode.BossMode;
        data.SaveToPlayerPrefabs();
        data.LoadToPlayerPrefabs();
        var loaded = data.GetAccountData;
        // After a save, loading builds a new object, so the assertions below read restored values;
        // the sound flag, never set here, still reads true.
        Assert.NotSame(fresh, loaded);
        Assert.Equal(new[] { 1, 3 }, loaded.characterList.Select(c => c.Index));
        Assert.Equal(2u, loaded.FindCharacter(3).fuel.Value);
        Assert.Equal(70u, loaded.jewel.Value);
        Assert.Equal(4, loaded.GetMaterial(3));
        Assert.Equal(2u, loaded.itemData.shopItem[2].Value);
        Assert.Equal(AccountData.PlayerMode.BossMode, loaded.playerMode);
        Assert.True(loaded.mBGMSound_On);
    }
}
