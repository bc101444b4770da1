/*
 * Drives a trading run end to end through the game, player and level objects that the GameTest
 * base exposes. The tests cover starting and restoring a run, yearly market turns, buying and
 * selling goods, turning stones into experience, widening storage, losing, and breaking through to
 * a level. Each test first calls StartGame. It then edits the shared state (game, info, player,
 * level) directly and checks both the results and the current stage. Held and Market replace the
 * held goods and the market listings before a call is checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using XiuXian;

public class GameTests : GameTest
{
    [Fact]
    public void Start_BeginsARun()
    {
        StartGame();

        // A new run starts in StartStage with the initial stones, Year at 59 and six goods on
        // sale; the run ends once Year reaches 0.
        Assert.IsType<StartStage>(Game.StageManager.Current);
        Assert.True(player.HaveGame);
        Assert.Equal(Constant.INITENERGYSTONE, game.EnergyStone);
        Assert.Equal(59, game.Year);
        Assert.Equal(6, game.Sells.Count);
        // Sequence equality also checks order, so the achievements must hold one entry per level
        // config, in config order.
        Assert.Equal(level.LevelConfs.Select(l => l.Id), player.Achievements.Select(a => a.LevelId));
    }

    [Fact]
    public void NewRun_SetsStonesAttributesAndTheFirstMarket()
    {
        // Saving a player before the start makes the new run take its initial stones and its
        // selected attributes; the attribute ids 1, 2, 5 and 6 lead to the tuple checked below.
        Save(new PlayerInfo { InitEnergyStone = 5000, SelectedAttributes = new List<int> { 1, 2, 5, 6 }, AttributePool = new List<int>(), Achievements = new List<AchievementDef>() });

        StartGame();

        Assert.Equal(5000, game.EnergyStone);
        Assert.Equal((1, 10, 10, 3), (game.Attribute.Face, game.Attribute.Smart, game.Attribute.Healthy, game.Attribute.Lucky));
        Assert.Equal(6, game.Sells.Select(s => s.Id).Distinct().Count());
        foreach (var sell in game.Sells)
        {
            // Each good's price band is indexed by its level, and prices fall in Min to Max - 1,
            // so Max is exclusive; the first market only uses levels 1 to 3.
            var band = game.GameConfs.First(c => c.Id == sell.Id).Price[sell.Level];
            Assert.InRange(sell.Level, 1, 3);
            Assert.InRange(sell.Price, band.Min, band.Max - 1);
        }
    }

    [Fact]
    public void NextYear_KeepsHeldGoodsInPlaceSwingsPricesAndEndsWhenNoYearsAreLeft()
    {
        StartGame();
        // Collects one entry per price-change message, which is the description of the band the
        // good moved into.
        var swings = Messages<ChangePriceEventArgs>();
        Held(Item(1, 20, 5), Item(8, 30000, 1));
        info.Events = Enumerable.Repeat(true, game.EventConfs.Count).ToList();

        // Up to ten turns are played until the first swing, and every turn must succeed while
        // years remain.
        for (int turn = 0; turn < 10 && swings.Count == 0; turn++)
        {
            Assert.True(game.TryGoToState(1));
            for (int i = 0; i < game.Items.Count; i++)
            {
                // Held goods keep their slots: the market good at each held index is either that
                // held good or one not held at all.
                Assert.True(game.Sells[i].Id == game.Items[i].Id || game.Items.All(h => h.Id != game.Sells[i].Id));
            }
        }
        // A swing moves exactly one good to level 0 or 4, outside the starting range, with a price
        // inside that band.
        var swung = game.Sells.Single(s => s.Level == 0 || s.Level == 4);
        var band = game.GameConfs.First(c => c.Id == swung.Id).Price[swung.Level];
        Assert.Equal(new[] { band.Description }, swings);
        Assert.InRange(swung.Price, band.Min, band.Max - 1);

        // With no years left and ADTimeCount at 3, the next turn is refused and the run moves to
        // OverStage.
        info.Year = 0;
        info.ADTimeCount = 3;
        Assert.False(game.TryGoToState(1));
        Assert.IsType<OverStage>(Game.StageManager.Current);
    }

    [Fact]
    public void Buy_FollowsStonesSpaceAndTheAveragedPrice()
    {
        StartGame();
        info.EnergyStone = 1000;
        Market(Item(2, 300));
        Held();
        // 1000 stones at price 300 buy floor(1000 / 300) = 3; holding 98 of the 100 spaces then
        // caps this at 2.
        Assert.Equal(3, game.GetMaxBuyCount(2));
        Held(Item(1, 20, 98));
        Assert.Equal(2, game.GetMaxBuyCount(2));

        Assert.False(game.TryBuyItem(2, 3, out var error));
        Assert.Equal("没有足够灵石或空间, 最多只可购买2个", error);
        // Goods not on the market and a count of 0 both fail with the same message.
        Assert.False(game.TryBuyItem(9, 1, out error));
        Assert.Equal("物品信息错误", error);
        Assert.False(game.TryBuyItem(2, 0, out error));
        Assert.Equal("物品信息错误", error);

        // One more at 130 on top of two held at 100 averages to (2 × 100 + 130) / 3 = 110, keeps
        // level 2 and leaves 1000 - 130 = 870.
        Held(Item(2, 100, 2));
        Market(Item(2, 130));
        Assert.True(game.TryBuyItem(2, 1, out _));
        Assert.Equal(870, game.EnergyStone);
        Assert.Equal((3, 110, 2), (game.Items[0].Count, game.Items[0].Price, game.Items[0].Level));

        // With nothing held the purchase makes a new entry: 870 - 2 × 130 = 610.
        Held();
        Assert.True(game.TryBuyItem(2, 2, out _));
        Assert.Equal(2, game.Items.Single().Count);
        Assert.Equal(610, game.EnergyStone);
    }

    [Fact]
    public void Sell_PaysTheMarketPrice()
    {
        StartGame();
        info.EnergyStone = 0;
        Held(Item(2, 100, 3));
        Market(Item(2, 130), Item(5, 900));

        // Selling more than is held, or a good not held, fails with a message and pays nothing.
        Assert.False(game.TrySellItem(2, 4, out var error));
        Assert.Equal("物品数量不足，你最多可以卖出3个", error);
        Assert.False(game.TrySellItem(5, 1, out error));
        Assert.Equal("市场没有这种货物，你无法出售", error);

        // Sales pay the market price of 130, not the held price of 100: 130 after one sale and 130
        // + 2 × 130 = 390 after the rest, and the emptied entry is removed.
        Assert.True(game.TrySellItem(2, 1, out _));
        Assert.Equal((130, 2), (game.EnergyStone, game.Items.Single().Count));
        Assert.True(game.TrySellItem(2, 2, out _));
        Assert.Equal(390, game.EnergyStone);
        Assert.Empty(game.Items);
    }

    [Fact]
    public void StonesToExperience()
    {
        StartGame();

        // 500 stones become 500 experience, one for one; 5000 is more than the 2500 left, so that
        // call fails and changes neither value.
        Assert.True(game.TryEnergyToExe(500));
        Assert.False(game.TryEnergyToExe(5000));

        Assert.Equal((2500, 500), (game.EnergyStone, info.Exe));
    }

    [Fact]
    public void StorageExpansion_PaidOrByAdUpToTheCap()
    {
        StartGame();
        // One stone short of the 500000 cost leaves space at 100; 600000 buys 50 more for 500000,
        // and the ad path adds 70 at no cost.
        info.EnergyStone = 499999;
        game.TryAddPocket(false);
        Assert.Equal(100, game.Space);

        info.EnergyStone = 600000;
        game.TryAddPocket(false);
        Assert.Equal((150, 100000), (game.Space, game.EnergyStone));
        game.TryAddPocket(true);
        Assert.Equal((220, 100000), (game.Space, game.EnergyStone));

        // Space is capped at 1000, which one ad call reaches from 990; PocketAdTime counts all
        // three ad calls, including the one made at the cap.
        info.Space = 990;
        game.TryAddPocket(true);
        game.TryAddPocket(true);
        Assert.Equal(1000, game.Space);
        Assert.Equal(3, info.PocketAdTime);
    }

    [Fact]
    public void GameOver_ShowsTheFailurePanelAndCloseBeginsANewRun()
    {
        StartGame();
        info.Year = 12;

        // Losing with years still left moves to OverStage, ends the player's run and shows the
        // failure element instead of the success one.
        game.OnGameOver();

        var over = UI<OverUI>();
        Assert.IsType<OverStage>(Game.StageManager.Current);
        Assert.False(player.HaveGame);
        Assert.Equal((Constant.INITENERGYSTONE, 0), (info.Exe, info.EnergyStone));
        Assert.True(Shown(over, "faild"));
        Assert.False(Shown(over, "success"));

        // Closing the panel hides it and starts a fresh run from Year 59 with the initial stones.
        Click(over, "close");

        Assert.False(over.IsShowing);
        Assert.IsType<StartStage>(Game.StageManager.Current);
        Assert.True(player.HaveGame);
        Assert.Equal((59, Constant.INITENERGYSTONE), (game.Year, game.EnergyStone));
    }

    [Fact]
    public void Breakthrough_ChecksEachRuleAndEndsTheRunWithItsReward()
    {
        StartGame();
        // The checks come in this order: a target must be picked, experience must reach the
        // requirement (1000 for level 1), the level must be unlocked, and it must have an
        // achievement entry.
        Assert.False(level.TryUpgrade(out var error));
        Assert.Equal("选择你的仙劫", error);

        level.OnSelectedTarget(1);
        info.Exe = 500;
        Assert.False(level.TryUpgrade(out error));
        Assert.Equal("渡劫突破炼气需要1000，你只有500", error);

        level.OnSelectedTarget(4);
        info.Exe = 120000;
        Assert.False(level.TryUpgrade(out error));
        Assert.Equal("仙劫还没解锁", error);

        player.Achievements.RemoveAll(a => a.LevelId == 2);
        level.OnSelectedTarget(2);
        Assert.False(level.TryUpgrade(out error));
        Assert.Equal("数据错误，没有这个仙劫", error);

        level.OnSelectedTarget(1);
        // Success spends 1000 of the 120000 experience, records the achievement time and refuses a
        // second try at the same level.
        Assert.True(level.TryUpgrade(out _));
        Assert.Equal(119000, info.Exe);
        Assert.Equal(1, player.Achievements[0].GetTime);
        Assert.False(level.TryUpgrade(out error));
        Assert.Equal("你已经渡过此劫", error);

        // The breakthrough ends the run on the success panel, which names the level; closing it
        // starts the next run with 500 more stones than usual.
        var over = UI<OverUI>();
        Assert.IsType<OverStage>(Game.StageManager.Current);
        Assert.True(Shown(over, "success"));
        Assert.Equal("炼气", Part<Text>(over, "levelText").text);

        Click(over, "close");
        Assert.Equal(Constant.INITENERGYSTONE + 500, game.EnergyStone);
    }

    [Fact]
    public void Levels_UnlockInGroupsOfThree()
    {
        StartGame();
        Assert.True(new[] { 1, 2, 3 }.All(level.CheckLevelIsUnlock));
        Assert.False(level.CheckLevelIsUnlock(4));

        // Setting GetTime on the first three achievements opens levels 4 to 6, but not level 7.
        player.Achievements.Take(3).ToList().ForEach(a => a.GetTime = 1);

        Assert.True(new[] { 4, 5, 6 }.All(level.CheckLevelIsUnlock));
        Assert.False(level.CheckLevelIsUnlock(7));
    }

    [Fact]
    public void SavedRunAndPlayer_LoadAtTheNextStart()
    {
        StartGame();
        Held(Item(game.Sells[0].Id, 10, 4));
        // Converting 700 of the 3000 starting stones leaves 2300 to be saved.
        game.TryEnergyToExe(700);
        player.InitEnergyStone = 4200;
        Game.PresenterManager.Get<PlayerPresenter>().PlayerInfo.Save();
        var market = game.Sells.Select(s => (s.Id, s.Price)).ToList();

        // After an engine reset and under a different seed, the run, the player and the market
        // come back from the save instead of being rolled again.
        Engine.Reset();
        StartGame(seed: 99);

        Assert.Equal(4200, player.InitEnergyStone);
        Assert.Equal((59, 2300, 700), (game.Year, game.EnergyStone, info.Exe));
        Assert.Equal(4, game.Items.Single().Count);
        Assert.Equal(market, game.Sells.Select(s => (s.Id, s.Price)));
    }
}
