using System;
using System.Linq;
using Origine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using XiuXian;

public class GameScreenTests : GameTest
{
    /// <summary>
    /// The sound group records only its last sound, so a check made right after a click tells which
    /// sound that action played.
    /// </summary>
    static string LastSound => Game.AudioManager.GetGroup<SEGroup>().LastPlayed;

    static void Type(ShoppingUI ui, string count)
    {
        var field = Part<TMP_InputField>(ui, "numText");
        field.text = count;
        field.onEndEdit.Invoke(count);
    }

    [Fact]
    public void BuyDialog_KeepsTheCountWithinTheMaximumAndBuys()
    {
        // With 1000 stones and a price of 100, at most 1000 / 100 = 10 can be bought. The dialog
        // opens at that maximum, with the slider at 1.
        StartGame();
        info.EnergyStone = 1000;
        Market(Item(2, 100));
        Held();

        var ui = Game.UIManager.Show<ShoppingUI, int, bool>(2, true);
        var count = Part<TMP_InputField>(ui, "numText");
        var slider = Part<Slider>(ui, "slider");
        Assert.Equal("10", count.text);
        Assert.Equal("你最多可以购买10个蝙蝠翼", Part<Text>(ui, "tipsText").text);
        Assert.Equal("买入", Part<Button>(ui, "transBtn").transform.Find<Text>("Text").text);
        Assert.Equal("Icons/sell_2.png", Part<Image>(ui, "itemImg").sprite.name);
        Assert.Equal(1f, slider.value);

        // Adding at the maximum leaves 10. Subtracting gives 9, and the slider follows at 9 / 10 =
        // 0.9. Setting the slider to 0.5 gives 5, and typing 50 is clamped back to 10.
        Click(ui, "addBtn");
        Assert.Equal("10", count.text);
        Click(ui, "subBtn");
        Assert.Equal(("9", 0.9f), (count.text, slider.value));
        slider.value = 0.5f;
        Assert.Equal("5", count.text);
        Type(ui, "50");
        Assert.Equal("10", count.text);

        // Without the end-of-edit event the count 11 escapes the clamp. The buy is refused, the
        // dialog stays open and the tip names the maximum.
        count.text = "11";
        Click(ui, "transBtn");
        Assert.True(ui.IsShowing);
        Assert.Equal("没有足够灵石或空间, 最多只可购买10个", Part<Text>(ui, "tipsText").text);

        // Four bought at 100 leave 1000 - 400 = 600 stones, and the single held stack counts 4.
        Type(ui, "4");
        Click(ui, "transBtn");
        Assert.False(ui.IsShowing);
        Assert.Equal(600, game.EnergyStone);
        Assert.Equal(4, game.Items.Single().Count);
    }

    [Fact]
    public void SellDialog_ShowsProfitOrLossAndSells()
    {
        StartGame();
        info.EnergyStone = 0;
        // Five are held at a cost of 100 and the market pays 80, so the tip shows -20 per item and
        // -100 for all 5. Selling 3 gives 0 + 3 × 80 = 240 stones, leaves 2, and plays the losing
        // sound.
        Held(Item(2, 100, 5));
        Market(Item(2, 80));

        var ui = Game.UIManager.Show<ShoppingUI, int, bool>(2, false);
        Assert.Equal("5", Part<TMP_InputField>(ui, "numText").text);
        Assert.Equal("单件亏损-20灵石,卖出总亏损-100灵石", Part<Text>(ui, "tipsText").text);
        Assert.Equal("卖出", Part<Button>(ui, "transBtn").transform.Find<Text>("Text").text);
        Type(ui, "3");
        Click(ui, "transBtn");
        Assert.Equal(Constant.LOSEMONEY, LastSound);
        Assert.False(ui.IsShowing);
        Assert.Equal((240, 2), (game.EnergyStone, game.Items.Single().Count));

        // The dialog object is reused. At a market price of 130 the 2 left show 30 profit each and
        // 60 in all. Selling them gives 240 + 260 = 500 stones with the plain button sound.
        Market(Item(2, 130));
        Game.UIManager.Show<ShoppingUI, int, bool>(2, false);
        Assert.Equal("单件盈利30灵石,卖出总盈利60灵石", Part<Text>(ui, "tipsText").text);
        Click(ui, "transBtn");
        Assert.Equal(Constant.BUTTON, LastSound);
        Assert.Equal(500, game.EnergyStone);

        // The market lists only id 3, so item 2 cannot be sold. The dialog stays open and all 5
        // are kept.
        Held(Item(2, 100, 5));
        Market(Item(3, 200));
        Game.UIManager.Show<ShoppingUI, int, bool>(2, false);
        Assert.Equal("市场没有这种货物，你无法出售", Part<Text>(ui, "tipsText").text);
        Click(ui, "transBtn");
        Assert.True(ui.IsShowing);
        Assert.Equal(5, game.Items.Single().Count);
    }

    [Fact]
    public void Event_FiresOnItsTurnAndAnOptionRunsItsScript()
    {
        StartGame();
        info.Attribute = new AttriDef { Face = 10, Lucky = 10 };
        info.Year = 53;

        game.TryGoToState(0);

        var ui = UI<EventUI>();
        Assert.True(ui.IsShowing);
        // The test looks up which event fired as the first flag set to true in info.Events.
        int fired = info.Events.IndexOf(true);
        Assert.Equal(game.EventConfs[fired].Name, Part<Text>(ui, "nameText").text);
        Assert.Equal(Constant.EVENT, LastSound);
        ui.Close();

        // Option 0 of event 0 adds 500 stones (1000 to 1500) and closes the screen. Option 0 of
        // event 2 gives 10 of item 1, and option 0 of event 1 then takes 150 (1500 to 1350).
        info.EnergyStone = 1000;
        Game.UIManager.Show<EventUI, int>(0);
        var options = Part<Transform>(ui, "options");
        Assert.Equal(game.EventConfs[0].Options.Length, options.childCount);
        Assert.Equal(game.EventConfs[0].Options[0].Name + "\n" + game.EventConfs[0].Options[0].Desc, options.GetChild(0).Find<Text>("Text").text);
        options.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1500, game.EnergyStone);
        Assert.False(ui.IsShowing);

        Game.UIManager.Show<EventUI, int>(2);
        Part<Transform>(ui, "options").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(10, game.Items.Single(i => i.Id == 1).Count);
        Game.UIManager.Show<EventUI, int>(1);
        Part<Transform>(ui, "options").GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1350, game.EnergyStone);
    }

    [Fact]
    public void Event_DoesNotFireTwice()
    {
        StartGame();
        info.Attribute = new AttriDef { Face = 10, Lucky = 10 };
        // With every event flag already set to true and the same year and attributes, no event
        // screen is built, so its View stays null.
        info.Events = Enumerable.Repeat(true, game.EventConfs.Count).ToList();
        info.Year = 53;

        game.TryGoToState(0);

        Assert.Null(UI<EventUI>().View);
    }

    [Fact]
    public void RewardVideo_RunsTheCallbackOrWarnsWithTheError()
    {
        StartGame();
        // The callback passed to the ad screen runs only when the video succeeds. Here it raises
        // the space to 150.
        var ad = Game.UIManager.Show<ShowADUI, string, string, Action>("看视频扩充储物袋", "Pocket", () => game.TryAddPocket(true));
        Assert.Equal("看视频扩充储物袋", Part<Text>(ad, "descText").text);
        Click(ad, "adBtn");
        Assert.Equal(150, game.Space);
        Assert.False(ad.IsShowing);

        // FailWith makes the next video fail with that text. The callback does not run, so the
        // space stays 150, and the warning shows the text. GameTest.Dispose clears FailWith again.
        AdsManager.Instance.FailWith = "视频加载失败";
        Game.UIManager.Show<ShowADUI, string, string, Action>("看视频扩充储物袋", "Pocket", () => game.TryAddPocket(true));
        Click(ad, "adBtn");
        var warning = UI<WarnningUI>();
        Assert.Equal(150, game.Space);
        Assert.True(warning.IsShowing);
        Assert.Equal("视频加载失败", Part<Text>(warning, "descText").text);
        Click(warning, "closeBtn");
        Assert.False(warning.IsShowing);
    }

    [Fact]
    public void NoYearsLeft_VideoExtendsTheRunAndDecliningEndsIt()
    {
        StartGame();
        // No years left: moving to the next state opens the video offer instead. Watching adds
        // Constant.ADDYEAR years and counts one use, after which the move succeeds.
        info.Year = 0;

        game.TryGoToState(0);
        var ui = UI<ADTimeUI>();
        Assert.Equal($"寿元已尽，观看视频可延寿{Constant.ADDYEAR}年", Part<Text>(ui, "descText").text);
        Click(ui, "adBtn");
        Assert.False(ui.IsShowing);
        Assert.Equal((Constant.ADDYEAR, 1), (game.Year, info.ADTimeCount));
        Assert.True(game.TryGoToState(0));

        // Declining the second offer ends the run. The stage becomes OverStage and the end screen
        // shows its faild part.
        info.Year = 0;
        game.TryGoToState(0);
        Click(ui, "closeBtn");
        Assert.False(ui.IsShowing);
        Assert.IsType<OverStage>(Game.StageManager.Current);
        Assert.True(Shown(UI<OverUI>(), "faild"));
    }
}
