/*
 * Checks the game's rules straight on the manager and UI singletons after a fresh launch: level
 * thresholds and rewards, capped experience gains, the reward cooldown, the lock window, the
 * checks before going out, wrapping arrows, padded accessory saves and blocked edits. Each test
 * gets a new launch on its own save folder from the base class, so it starts from the defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RuleTests : Play
{
    [Fact]
    public void NextLevelExpAndRewardFollowTheLevel()
    {
        // Level 1: 100 + 1.5 = 101 from 0; reward 9999 + 0.1 + 1 = 10,000.
        Assert.Equal((101, 0, 10000L), (mg.nextLvExp, mg.nextLvExpBefore, mg.acceptPt));

        // 150 exp passes level 1's threshold of 101 but not level 2's 206, so exactly one level up
        // is expected once the frames let the gain play out.
        mg.AddExpStart(150);
        Host.Frames(15);
        Assert.Equal((2, 150), (mg.loveLv, mg.loveExp));
        Assert.Equal((206, 101, 10101L), (mg.nextLvExp, mg.nextLvExpBefore, mg.acceptPt));
        Assert.Equal(2, PlayerPrefs.GetInt("loveLv"));
        // The gauge shows progress within the current level: (150 - 101) / (206 - 101) = 49 / 105,
        // about 0.467, compared to three decimals.
        Assert.Equal((150f - 101) / (206 - 101), mg.expGaugeImg[0].fillAmount, 3);

        // The level's part of the reward stops at 10,000: 9999 + 2250 + 150 + 10000.
        PlayerPrefs.SetInt("loveLv", 150);
        // DataLoad reads the level written just above, so thresholds and reward are rebuilt for
        // level 150 without playing up to it; the level then spans 48750 - 48201 = 549 exp.
        mg.DataLoad();
        Assert.Equal((48750, 48201, 22399L), (mg.nextLvExp, mg.nextLvExpBefore, mg.acceptPt));
        Assert.Equal("150", mg.lvNumTxt[1].text);
    }

    [Fact]
    public void ExpGainsStopAtTheCapAndTheMaxLevel()
    {
        mg.loveExpMax = 150;
        mg.loveExp = 145;
        // With 5 left below the cap of 150, a gain of 100 is cut to 5, and a second request of 50
        // also leaves addExp at 5.
        mg.AddExpStart(100);
        Assert.Equal(5, mg.addExp);
        mg.AddExpStart(50);
        Assert.Equal(5, mg.addExp);
        Host.Frames(8);
        // After the gain has run, exp sits exactly on the cap and the gain flag is cleared.
        Assert.Equal((150, false), (mg.loveExp, mg.isExpUp));

        mg.loveExp = 0;
        // At the maximum level no gain is taken at all, even far below the cap.
        mg.loveLv = mg.loveLvMax;
        mg.AddExpStart(30);
        Assert.Equal((0, false), (mg.addExp, mg.isExpUp));
    }

    [Fact]
    public void CooldownShowsMinutesAndSecondsAndRefillsWhenOver()
    {
        mg.acceptWait = 1;
        mg.acceptTime = 125;
        mg.DateTimeFormatActive(0);
        Assert.Equal("02:05", Txt("AcceptTime"));
        // A call with 5000 ends a 125 second wait: acceptWait drops to 0 and the time goes back to
        // 600, after which the label shows the reward instead of a clock.
        mg.DateTimeFormatActive(5000);
        Assert.Equal((0, 600), (mg.acceptWait, mg.acceptTime));
        mg.DateTimeFormatActive(1);
        Assert.Equal(("+10,000pt", 600), (Txt("AcceptTime"), mg.acceptTime));

        // Two minutes away from the game come off the cooldown at the next start.
        PlayerPrefs.SetInt("acceptwait", 1);
        PlayerPrefs.SetInt("accepttime", 600);
        // The quit time is saved as ticks two minutes back, so the relaunch leaves 600 - 120 = 480
        // seconds, shown as 08:00.
        PlayerPrefs.SetString("datetimeappquit", (DateTime.Now.Ticks - 120 * TimeSpan.TicksPerSecond).ToString());
        PlayerPrefs.Save();
        Program.Launch(true);
        Assert.Equal("08:00", Txt("AcceptTime"));
    }

    [Fact]
    public void LockWindowFindsTheItemsRowAndTellsWhetherItCanBeBought()
    {
        ToMenu();
        var stock = StockList.stkList;
        Assert.True(stock.StockCheck(false, new List<int> { 0, 2 }, 2));
        Assert.False(stock.StockCheck(true, new List<int> { 0, 2 }, 1));
        Assert.False(stock.StockCheck(true, new List<int>(), 0));

        // With 40,000 points the 50,000 eye gets the cannot-buy text and the 30,000 cat ears get
        // the can-buy text; hair entry (4, 0) opens no window.
        mg.lovePoint = 40000;
        ui.StockCheckToSet(3, 2, stock.stockList_Eye);
        Assert.Equal(("ハートの瞳", "50,000", mg.buyNo_Txt, "ＯＫ"), (Txt("LockName"), Txt("LockPoint"), Txt("LockText"), mg.unLockBtn.GetComponentInChildren<UnityEngine.UI.Text>().text));
        ui.StockCheckToSet(5, 0, stock.stockList_Acc);
        Assert.Equal(("ネコミミ", "30,000", mg.buyOk_Txt), (Txt("LockName"), Txt("LockPoint"), Txt("LockText")));
        ui.StockCheckToSet(4, 0, stock.stockList_Hair);
        Assert.False(Obj("LockWindow").activeSelf);
    }

    [Fact]
    public void GoingOutChecksNetworkThenAdThenEachItemThenTheOutfit()
    {
        ToMenu();
        mg.hairIndex = 1;
        mg.eyeIndex[1] = 1;
        // Each check is met in turn to reach the next: offline stops first, then an ad not yet set
        // up, which the button starts setting up, then each locked item, eyes before hair.
        Application.internetReachability = NetworkReachability.NotReachable;
        ui.ToIslandBtn();
        Assert.StartsWith("端末がオフラインです。", Txt("MessText"));
        Assert.False(Obj("LockWindow").activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        MaioInitializer.maioMg.isMaioInit = false;
        ui.ToIslandBtn();
        Assert.StartsWith("広告の準備が出来ませんでした。", Txt("MessText"));
        Assert.True(MaioInitializer.maioMg.isMaioInit);

        ui.ToIslandBtn();
        Assert.Equal("ブルーの瞳", Txt("LockName"));
        mg.eyeIndex[1] = 0;
        ui.ToIslandBtn();
        Assert.Equal("ポニーテール", Txt("LockName"));

        mg.hairIndex = 0;
        // With every item owned, a hair colour slider value of 20 opens the video window, while 50
        // goes straight on to scene 50.
        ui.hairColorSlider[0].value = 20;
        ui.ToIslandBtn();
        Assert.True(Shown("MaioWindow"));
        ui.MaioWindowClose();
        ui.hairColorSlider[0].value = 50;
        ui.ToIslandBtn();
        Assert.Equal(50, mg.sceneID);
    }

    [Fact]
    public void ArrowsWrapAroundInBothDirections()
    {
        ToMenu();
        // Stepping back from hair 0 wraps to 1, and the left eye wraps from 0 to 2.
        ui.HairNextBtn(-1);
        Assert.Equal(1, mg.hairIndex);
        Assert.True(Shown("Hair_1"));
        ui.HairTypeChangeBtn();
        ui.Eye_L_NextBtn(-1);
        ui.Eye_R_NextBtn(1);
        ui.Eye_R_NextBtn(1);
        ui.Eye_R_NextBtn(1);
        ui.BikiniNextBtn(-1);
        Assert.Equal((0, 2, 0, 1, 1), (mg.hairIndex, mg.eyeIndex[0], mg.eyeIndex[1], mg.bikiniIndex, mg.swapIndex));
        ui.EyeTypeChangeBtn(0);
        ui.BikiniNextBtn(1);
        Swapper.swapper.SwapNextBtn(1);
        Assert.Equal((0, 0, 0), (mg.eyeIndex[0], mg.bikiniIndex, mg.swapIndex));
        Swapper.swapper.SwapNextBtn(-1);
        Assert.Equal(1, Swapper.swapper.index);
    }

    [Fact]
    public void ShorterSavedAccessoryArrayIsPaddedWithOff()
    {
        ToMenu();
        // A one-entry saved array against three accessories comes back padded as true, false,
        // false for both the saved and the current set, so the cat ears show.
        PlayerPrefsX.SetBoolArray("isAccSet", new[] { true });
        ui.CothReloadAct();
        Assert.Equal(new[] { true, false, false }, mg.isAccSet);
        Assert.Equal(mg.isAccSet, mg.isAccSetNow);
        Assert.True(Shown("Catear"));
    }

    [Fact]
    public void EditsAreBlockedDuringFadeIslandTripAndVideoWindow()
    {
        ToMenu();
        // Each blocker, the fade overlay, the island trip flag and the video window, is turned on
        // in turn. Every edit, menu button and reward claim must then leave the defaults and
        // closed windows untouched.
        var blocks = new Action<bool>[] { on => mg.blkOutObj.SetActive(on), on => ui.isIsland = on, on => ui.MaioWinObj.SetActive(on) };
        foreach (var block in blocks)
        {
            block(true);
            ui.HairNextBtn(1);
            ui.Eye_L_NextBtn(1);
            ui.BikiniNextBtn(1);
            ui.AccChangeBtn(1);
            Swapper.swapper.SwapNextBtn(1);
            ui.GoToBtnSet();
            ui.CothReloadWinOpen();
            mg.AcceptMoneyBtn();
            Assert.Equal((0, 0, 0, 0, false, 0L), (mg.hairIndex, mg.eyeIndex[0], mg.bikiniIndex, mg.swapIndex, mg.isAccSetNow[1], mg.lovePoint));
            Assert.False(ui.goToBtnObj.activeSelf || ui.reChkWin.activeSelf);
            block(false);
        }
        // Only the first fade counts: the second fade and the title button, pressed while it runs,
        // leave the scene at 20.
        mg.FadeStart(20);
        mg.FadeStart(10);
        mg.TitleBtn();
        Host.Wait(2);
        Assert.Equal(20, mg.sceneID);
    }
}
