/*
 * Checks the smaller rules that the player jobs depend on: shop paging, a failing table load, when
 * the cash bonus is placed and paid, revival, power drain, level progression and panel switching.
 * Each test starts from World.Game, sometimes with saved keys preset. It then drives the game
 * through World.Play or direct method calls before reading nodes, saved keys and analytics calls.
 */
using System;
using System.Linq;
using UnityEngine;
using WelneLor;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ShopRowsArePagedByFourAndOnlyLongSwipesTurnThePage()
    {
        World.Game();
        // The five shop rows are split into pages of at most four, giving ids 1 to 4 and then 5.
        Assert.Equal(new[] { "1,2,3,4", "5" }, ShopPanel.shop_data_list.Select(p => string.Join(",", p.sd_list.Select(r => r.id))));
        // A swipe from 500 to 400 covers 100 units and leaves page 2 hidden. One from 100 to 800
        // covers 700 and turns the page.
        World.Play("open UI/ShopPanel", "wait 0.5", "swipe 500 400", "wait 0.5");
        Assert.Equal("inactive", World.Look("UI/ShopPanel/item_bar/panel_2"));

        World.Play("swipe 100 800", "wait 0.5");
        Assert.Equal("inactive", World.Look("UI/ShopPanel/item_bar/panel_1"));
        Assert.Equal("active text=300", World.Look("UI/ShopPanel/item_bar/panel_2/collection_1/cost"));

        // Four pages: back from the first shows the last, and each turn shows its own page.
        World.Game();
        // Two extra single-row pages, holding the rows at index 1 and 3, make four pages in all.
        ShopPanel.shop_data_list.Add(new ShopData { sd_list = LoadConfigData._Config_ShopManager.GetList().GetRange(1, 1) });
        ShopPanel.shop_data_list.Add(new ShopData { sd_list = LoadConfigData._Config_ShopManager.GetList().GetRange(3, 1) });
        World.Play("open UI/ShopPanel", "wait 0.5", "swipe 100 800", "wait 0.5");
        // Cost 50 comes from the row at index 3 on the last page. PrevPage then shows 100, the row
        // at index 1 on page 3.
        Assert.Equal("active text=50", World.Look("UI/ShopPanel/item_bar/panel_2/collection_1/cost"));
        World.Play("send UI/ShopPanel PrevPage", "wait 0.5");
        Assert.Equal("active text=100", World.Look("UI/ShopPanel/item_bar/panel_1/collection_1/cost"));
        World.Play("send UI/ShopPanel NextPage", "wait 0.5");
        Assert.Equal("active text=50", World.Look("UI/ShopPanel/item_bar/panel_2/collection_1/cost"));
    }

    [Fact]
    public void ARepeatedTableIdStopsTheLoad()
    {
        World.Game();
        var words = LoadConfigData._Config_WordsManager.GetList();

        // Running Init again over the loaded tables throws ArgumentException, and the words table
        // keeps the same list instance.
        Assert.Throws<ArgumentException>(() => LoadConfigData.Init());
        Assert.Same(words, LoadConfigData._Config_WordsManager.GetList());
    }

    [Fact]
    public void CashBonusIsPlacedOnlyWhenOpenUnderTheCapOnANewLevel()
    {
        // With 100206 and 100208 at 1, a cash bonus is placed under parent 1 to 3, and only three
        // coin colliders remain instead of four.
        World.Game("100206=1", "100208=1");
        Assert.NotNull(GameManager.instance.dollar_trans);
        Assert.InRange(GameManager.instance.dollar_parent, 1, 3);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BoxCollider>().Count(c => c.tag == "coin"));

        // A balance of 8.66 under 100207 stops the bonus, and so does starting on 101002 through
        // 100201.
        World.Game("100206=1", "100208=1", "100207=8.66");
        Assert.Null(GameManager.instance.dollar_trans);
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<BoxCollider>().Count(c => c.tag == "coin"));

        World.Game("100206=1", "100208=1", "100201=101002");
        Assert.Null(GameManager.instance.dollar_trans);
    }

    [Fact]
    public void CashBonusFliesToTheCounterWhenItsPartPasses()
    {
        World.Game("100206=1", "100208=1");
        // Reaching the coin stage removes dollar_trans and adds an amount the pattern limits to
        // $0.03 through $0.1x.
        World.ToCoinStage();

        Assert.True(GameManager.instance.dollar_trans == null);
        Assert.Matches(@"text=\$0\.(0[3-9]|1)$", World.Look("UI/GamePanel/dollar/Text"));
    }

    [Fact]
    public void Bullet10104RevivesOnceThenFails()
    {
        // Bullet 10104 turns the first barrier hit into a revival: no FailedPanel, the player
        // still active and play still gaming. The second hit fails.
        World.Game("100206=1", "100205=10104");
        World.Play("tap", "wait 1", "tap", "hit barrier", "wait 3.5");
        Assert.Equal("inactive", World.Look("UI/FailedPanel"));
        Assert.Equal("active", World.Look("Game/Player"));
        Assert.Equal(GameState.gaming, GameManager.instance.GetGameState());

        World.Play("tap", "hit barrier", "wait 3.5");
        Assert.Equal("active", World.Look("UI/FailedPanel"));
    }

    [Fact]
    public void PowerDrainsAfterRelease()
    {
        World.Game();
        // Power is read right after two seconds of holding. One second after release it has
        // dropped by 0.125, to three decimals, and the meter shows it formatted with up to three
        // decimals.
        World.Play("tap", "wait 1", "hold 2");
        float charged = PlayerManager.instance.power;
        World.Play("wait 1");

        Assert.Equal(charged - 0.125f, PlayerManager.instance.power, 3);
        Assert.Equal("active size=" + PlayerManager.instance.power.ToString("0.###"), World.Look("UI/GamePanel/power_progress"));
    }

    [Fact]
    public void SuccessMovesToTheNextItemThenLevelAndWrapsAfterTheLast()
    {
        World.Game("100202=101002");
        // Starting from 101002, the first success keeps 100202 at 101002 with 100203 at 1. The
        // second saves 101003 with 100203 at 0, and the third wraps to 101001.
        GameManager.instance.GameSuccess();
        Assert.Equal(new[] { "101002", "1" }, new[] { World.Saved("100202"), World.Saved("100203") });
        World.Play("send UI ResetGame", "wait 0.5");
        GameManager.instance.GameSuccess();
        Assert.Equal(new[] { "101003", "0" }, new[] { World.Saved("100202"), World.Saved("100203") });
        World.Play("send UI ResetGame", "wait 0.5");
        GameManager.instance.GameSuccess();

        Assert.Equal("101001", World.Saved("100202"));
        Assert.Equal(new[] { "FinishLevel 2-1", "FinishLevel 2-2", "FinishLevel 3-1" }, Umeng.Analytics.calls.Where(c => c.StartsWith("Finish")));
    }

    [Fact]
    public void PanelSwitchBlocksInputUntilTheOldPanelHasSlidOut()
    {
        World.Game();
        UIManager ui = UIManager.instance;
        // Asking for the panel already shown keeps isClick true. A real switch clears it until the
        // old panel has slid out by 0.4 seconds, when GamePanel is hidden and EndPanel rests at
        // the origin.
        ui.ShowNextPanel(ui.current_panel);
        Assert.True(ui.isClick);
        ui.ShowNextPanel(Player.Node("UI/EndPanel"));
        Assert.False(ui.isClick);
        World.Play("wait 0.2");
        Assert.Equal("active", World.Look("UI/GamePanel"));
        World.Play("wait 0.2");

        Assert.True(ui.isClick);
        Assert.Equal("inactive", World.Look("UI/GamePanel"));
        Assert.Equal(Vector3.zero, Player.Node("UI/EndPanel").localPosition);
    }
}
