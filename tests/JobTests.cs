using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing a player does, played through the example's commands.
public class JobTests : Play
{
    /// <summary>
    /// AllowThousands with the invariant culture reads the comma as a group separator, so "12,345"
    /// gives 12345; any other character, such as a "pt" suffix, makes Parse throw.
    /// </summary>
    static long Points() { return long.Parse(Txt("LovePoint"), NumberStyles.AllowThousands, CultureInfo.InvariantCulture); }
    /// <summary>
    /// Expects exactly "mm:ss": two digits of minutes, a separator at index 2, then seconds, so
    /// "09:58" gives 9 * 60 + 58 = 598. Call it only while the countdown shows; "+10,000pt" would
    /// throw.
    /// </summary>
    static int Secs(string mmss) { return int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3)); }
    static bool On(string toggle) { return Obj(toggle).GetComponent<Toggle>().isOn; }
    static Slider Sld(string name) { return Obj(name).GetComponent<Slider>(); }
    static Vector3 CamPos { get { return Camera.main.transform.position; } }

    [Fact]
    public void StartGame()
    {
        // This test runs nothing before these checks, so these records come from the launch the
        // test class sets up.
        Assert.Contains("AdManager: AdInit", Host.Records);
        Assert.Contains("MaioInitializer: MaioInit -> video ad ready", Host.Records);
        // The repeating notification has to be the last thing the launch recorded, so nothing may
        // be recorded after it.
        Assert.Equal("jp.my.localnotifyplugin.localNotification.sendNotificationRepeat(キミに会いたい…いますぐ！, 3D少女, 3D少女, 604800, 311162)", Host.Records.Last());
        Assert.True(Shown("Canvas_Title") && !Shown("Canvas_Menu") && !Shown("Chara"));

        // A save from earlier runs: level 3 with 250 exp, points, the glasses owned and worn on the swimsuit, a name.
        PlayerPrefs.SetInt("loveLv", 3);
        PlayerPrefs.SetInt("loveExp", 250);
        PlayerPrefsX.SetLong("lovePoint", 12345);
        PlayerPrefs.SetString("charaName", "さくら");
        PlayerPrefsUtility.SaveList("stockList_Acc", new List<int> { 1 });
        PlayerPrefsX.SetBool("isStart", true);
        PlayerPrefs.SetInt("swapIndex", 1);
        PlayerPrefs.SetInt("hairIndex", 1);
        PlayerPrefsX.SetIntArray("eyeIndex", new[] { 2, 1 });
        PlayerPrefsX.SetBoolArray("isAccSet", new[] { false, true, false });
        // The seeded values only count if they survive a restart and a start, so every check below
        // reads them back through the UI.
        Do("restart; click StartBtn; wait 1.5");
        Assert.Equal(("3", "12,345", "さくら"), (Txt("LvNum_V"), Txt("LovePoint"), Txt("Name_V")));
        // The expected fill is where 250 exp lies between 206 and 313: (250 - 206) / (313 - 206) =
        // 44 / 107 ≈ 0.411, compared to three decimal places.
        Assert.Equal((250f - 206) / (313 - 206), Fill("ExpGauge_V"), 3);
        Assert.True(Shown("Body_1") && !Shown("Body_0"));
        Assert.True(Part(1, "Hair_1").activeSelf && !Part(1, "Hair_0").activeSelf && Part(1, "Glasses").activeSelf);
        Assert.Equal("eye_2_0 RGBA(1, 1, 1, 1), eye_1_1 RGBA(1, 1, 1, 1)", Look(1, "Eye"));
        // Accessory 1 is in the seeded owned list, so switching it off and on again must not open
        // the lock window.
        Do("UiManager AccChangeBtn 1; UiManager AccChangeBtn 1");
        Assert.False(Shown("LockWindow"));

        // With the network reported unreachable before the restart, the new launch must not
        // initialise ads.
        Do("net off; restart");
        Assert.DoesNotContain("AdManager: AdInit", Host.Records);
    }

    [Fact]
    public void StartButton()
    {
        Do("click StartBtn; wait 1");
        Assert.True(Shown("LoadGauge"));
        // One second into the load the gauge must be partly filled, neither empty nor full.
        Assert.InRange(Fill("LoadGauge"), 0.1f, 0.9f);
        Do("wait 2");
        // Another two seconds finish the load, and sceneID 20 is also what the play-area checks
        // later in this class expect.
        Assert.Equal(20, mg.sceneID);
        Assert.True(Shown("Canvas_Game") && Shown("Body_0") && Shown("Hair_0") && Shown("Area_0"));
        Assert.Equal("eye_0_0 RGBA(1, 1, 1, 1), eye_0_1 RGBA(1, 1, 1, 1)", Look(0, "Eye"));
        Assert.Equal("hair RGBA(0.5, 0.5, 0.5, 1)", Look(0, "Hair_0"));
        // A fresh start wears no accessory, so every name in accName must be inactive on body 0.
        Assert.DoesNotContain(mg.accName, a => Part(0, a).activeSelf);

        Do("restart");
        // Before StartBtn no background music clip is set, and after the start the clip is bgm_1.
        Assert.Null(Clip("SoundManager"));
        Do("click StartBtn");
        Assert.True(Shown("BlackOut"));
        Do("wait 1.5");
        Assert.True(Shown("Canvas_Menu") && !Shown("BlackOut") && !Shown("LoadGauge"));
        Assert.Equal("bgm_1", Clip("SoundManager"));
    }

    [Fact]
    public void ClaimLovePoints()
    {
        ToMenu();
        Assert.Equal("+10,000pt", Txt("AcceptTime"));
        Do("click AcceptBtn");
        // The points count up over time rather than jump, so just after the click they lie
        // strictly between 0 and the full 10,000.
        Assert.InRange(Points(), 1, 9999);
        Do("wait 1.5");
        Assert.Equal(10000, Points());
        Assert.NotEmpty(Under("Canvas_Menu", "PointEffect"));
        int left = Secs(Txt("AcceptTime"));
        // The claim restarts the countdown at just under ten minutes: 590 to 599 seconds, since
        // 599 s shows as 09:59.
        Assert.InRange(left, 590, 599);
        // A second click while the countdown runs adds nothing, and a 10 s wait lowers the
        // countdown by exactly 10.
        Do("click AcceptBtn; wait 10");
        Assert.Equal((10000L, left - 10), (Points(), Secs(Txt("AcceptTime"))));

        // Two minutes in the background.
        Do("pause");
        // Moves the saved quit time 120 seconds into the past, with ticks of 100 ns, so 120 s is
        // 1,200,000,000 ticks. On resume the countdown should have lost those 120 s on top of the
        // 10 s already waited: left - 130, give or take one second.
        PlayerPrefs.SetString("datetimeappquit", (DateTime.Now.Ticks - 120 * TimeSpan.TicksPerSecond).ToString());
        Do("resume");
        Assert.InRange(Secs(Txt("AcceptTime")), left - 131, left - 129);
        Do("restart; click StartBtn; wait 1");
        // The restart and the one-second wait allow up to three seconds beyond the 130.
        Assert.InRange(Secs(Txt("AcceptTime")), left - 133, left - 129);

        // The countdown stands at about left - 130, so waiting left - 125 seconds lets it run out
        // with about five seconds to spare. For example, with left = 598 it stands near 468 and
        // the wait is 473.
        Do("wait " + (left - 125));
        Assert.Equal("+10,000pt", Txt("AcceptTime"));
        Do("click AcceptBtn; wait 2");
        // A second full claim after the countdown ends brings the total to 10,000 + 10,000.
        Assert.Equal(20000, Points());
    }

    [Fact]
    public void PetTheCharacter()
    {
        FirstRunToPlayArea();
        Do("click CamMode0_V; click CamMode1_V");
        var body = Obj("Body_0").GetComponent<Animator>();
        // Seed 1 makes the head touch draw animation 18 with emo2 and voice vo_4.
        UnityEngine.Random.InitState(1);
        Do("TouchObj_Head ClickAction");
        float half = Fill("ExpGauge_V");
        Assert.Equal((18, true, "vo_4"), (body.GetInteger("animation"), body.GetBool("emo2"), Clip("VoicePlayer")));
        Do("wait 1");
        // The exp gauge keeps rising after the touch, so one second later it must be at least 0.01
        // above the reading taken just after it.
        Assert.InRange(half, 0.01f, Fill("ExpGauge_V") - 0.01f);

        UnityEngine.Random.InitState(14);
        Do("TouchObj_Bust ClickAction");
        // Seed 14 draws a bust reaction whose exp brings a level-up, but the level text still
        // reads 1 at this instant.
        Assert.Equal((19, true, "vo_11", "1"), (body.GetInteger("animation"), body.GetBool("emo8"), Clip("VoicePlayer"), Txt("LvNum_V")));
        Do("wait 0.5");
        Assert.Equal(("2", "vo_13", 2), (Txt("LvNum_V"), Clip("VoicePlayer"), PlayerPrefs.GetInt("loveLv")));
        // The DataSave() log line shows the level-up was saved, matching loveLv 2 in PlayerPrefs.
        Assert.Contains("DataSave()", Host.Logs);
        // Half a second in, the level-up text is part-way through its scale animation; two seconds
        // later it has shrunk to 0.
        Assert.InRange(Obj("LvUpText").transform.localScale.y, 0.3f, 0.7f);
        Do("wait 2");
        Assert.Equal(0, Obj("LvUpText").transform.localScale.y, 2);
    }

    [Fact]
    public void DressUp()
    {
        ToMenu();
        Do("UiManager ArrowBtnSet 4; click ArrowRight");
        // Hair 1 is put on for preview while still locked, so the lock window shows its name and
        // its 5,000 price.
        Assert.True(Part(0, "Hair_1").activeSelf && !Part(0, "Hair_0").activeSelf);
        Assert.Equal(("ポニーテール", "5,000"), (Txt("LockName"), Txt("LockPoint")));
        Do("UiManager ArrowBtnSet 3; click ArrowRight; UiManager ArrowBtnSet -3; click ArrowRight; UiManager EyeTypeChangeBtn 0");
        Assert.Equal("eye_2_0 RGBA(1, 1, 1, 1), eye_1_1 RGBA(1, 1, 1, 1)", Look(0, "Eye"));
        Do("UiManager AccChangeBtn 1");
        Assert.True(Part(0, "Glasses").activeSelf);
        Assert.Equal(("メガネ", "3,000"), (Txt("LockName"), Txt("LockPoint")));
        Do("UiManager SliderChangeBtn 1; slide HairColor_R 100; slide HairColor_G 30");
        // The sliders are percentages: red 100 gives 1 and green 30 gives 0.3, while blue keeps
        // the 0.5 seen on a fresh start.
        Assert.Equal("hair RGBA(1, 0.3, 0.5, 1)", Look(0, "Hair_1"));

        // The costume changes; the outfit goes over to the body shown.
        Do("UiManager ArrowBtnSet 1; click ArrowRight");
        Assert.True(Shown("Body_1") && !Shown("Body_0"));
        Assert.Equal(("水着", "5,000"), (Txt("LockName"), Txt("LockPoint")));
        // Hair type, glasses, hair colour and eyes set on body 0 must all be carried over to body
        // 1.
        Assert.True(Part(1, "Hair_1").activeSelf && !Part(1, "Hair_0").activeSelf && Part(1, "Glasses").activeSelf);
        Assert.Equal("hair RGBA(1, 0.3, 0.5, 1)", Look(1, "Hair_1"));
        Assert.Equal("eye_2_0 RGBA(1, 1, 1, 1), eye_1_1 RGBA(1, 1, 1, 1)", Look(1, "Eye"));

        Do("UiManager ArrowBtnSet 2; click ArrowRight");
        Assert.Equal("bikini_1 RGBA(0.5, 0.5, 0.5, 1)", Look(1, "Bikini_0"));
        Assert.Equal("フリルビキニ", Txt("LockName"));
        Do("UiManager BikiniTypeChangeBtn; UiManager SliderChangeBtn 0; slide BikiniColor_B 100; UiManager SliderChangeBtn 2; slide EyeColor_G 40");
        // After the type change, the blue slider's 100 shows on Bikini_1, and green 40 sets 0.4 on
        // both eye materials.
        Assert.Equal("bikini_0 RGBA(0.5, 0.5, 1, 1)", Look(1, "Bikini_1"));
        Assert.Equal("eye_2_0 RGBA(1, 0.4, 1, 1), eye_1_1 RGBA(1, 0.4, 1, 1)", Look(1, "Eye"));
        // Only the panel chosen by SliderChangeBtn 2 stays visible.
        Assert.True(Shown("EyeColorPanel") && !Shown("HairColorPanel"));
        // The swimsuit has no ribbon: its empty slot is passed over.
        Do("UiManager AccAllFalse");
        Assert.False(Part(1, "Glasses").activeSelf || Part(0, "Glasses").activeSelf || Shown("LockWindow"));
    }

    [Fact]
    public void UnlockAnItem()
    {
        ToMenu();
        // Claims 10,000 points first, so the 5,000 costume is affordable.
        Do("click AcceptBtn; wait 1.5; UiManager ArrowBtnSet 1; click ArrowRight");
        Assert.Equal(("水着", "5,000", "消費してロック解除可能です。"), (Txt("LockName"), Txt("LockPoint"), Txt("LockText")));
        Do("click UnlockBtn");
        Assert.False(Shown("LockWindow"));
        // 10,000 - 5,000 = 5,000 left after the unlock.
        Assert.Equal(5000, Points());
        Do("click ArrowLeft; click ArrowRight");
        // Leaving and coming back to the unlocked costume must not ask again.
        Assert.False(Shown("LockWindow"));

        Do("UiManager ArrowBtnSet 2; click ArrowRight");
        // With 5,000 points left, this item shows the not-enough-points text and its button reads
        // ＯＫ. Clicking it only closes the window and spends nothing, as the check on 5,000 below
        // shows.
        Assert.Equal(("フリルビキニ", "ポイントが足りません。", "ＯＫ"), (Txt("LockName"), Txt("LockText"), mg.unLockBtn.GetComponentInChildren<Text>().text));
        Do("click UnlockBtn");
        Assert.False(Shown("LockWindow"));
        Do("UiManager AccChangeBtn 0; click LockCloseBtn");
        Assert.False(Shown("LockWindow"));
        Assert.Equal(5000, Points());

        // The app killed and started again: the purchase was saved.
        Program.Launch(true);
        Do("click StartBtn; wait 1.5");
        Assert.Equal(5000, Points());
        // Body 1 joined the owned list through the unlock, while the bikini list still holds only
        // its starting item.
        Assert.Equal(new List<int> { 0, 1 }, StockList.stkList.stockList_Body);
        Assert.Equal(new List<int> { 0 }, StockList.stkList.stockList_Bikini);
    }

    [Fact]
    public void GoToAPlayArea()
    {
        ToMenu();
        Do("net off; UiManager GoToBtnSet; click GoTo_Area_0");
        // Offline, the area button shows a message instead of loading, and the message's OK button
        // closes it.
        Assert.StartsWith("端末がオフラインです。", Txt("MessText"));
        Do("click MessOkBtn; net on");
        Assert.False(Shown("MessWindow"));
        Do("click GoTo_Area_0");
        Assert.True(Shown("LoadGauge"));
        Do("wait 2.5");
        Assert.True(mg.sceneID == 20 && Shown("Area_0"));

        // Returns to the menu and sets hair red to 80 before asking for area 1, which first shows
        // the video-ad window.
        Do("Manager FadeStart 10; wait 1.5; UiManager SliderChangeBtn 1; slide HairColor_R 80; UiManager GoToBtnSet; click GoTo_Area_1");
        Assert.True(Shown("MaioWindow"));
        Do("click MaioCloseBtn; wait 1");
        // Closing the ad window without playing keeps the game on the menu with sceneID 10.
        Assert.True(Shown("StayText") && !Shown("MaioWindow") && mg.sceneID == 10);
        Do("UiManager GoToBtnSet; click GoTo_Area_1; click PlayBtn; wait 3.5");
        Assert.Contains("MaioInitializer: video ad watched and closed", Host.Records);
        Assert.True(Shown("GoText") && !Shown("MaioWindow"));
        // Entering the area after the ad saved the hair colour as the slider's percentage, 80.
        Assert.Equal(80, PlayerPrefsX.GetFloatArray("hairColNum", 0, 3)[0]);
        Do("wait 5");
        Assert.True(mg.sceneID == 20 && Shown("Area_1"));
    }

    [Fact]
    public void ReloadTheSavedOutfit()
    {
        ToMenu();
        Do("UiManager HairTypeChangeBtn; UiManager AccChangeBtn 2; UiManager CothReloadWinOpen");
        Assert.True(Shown("ReloadWindow"));
        Do("click ReloadNoBtn");
        // Answering No keeps the unsaved changes: hair 1 and the ribbon stay on.
        Assert.True(!Shown("ReloadWindow") && Shown("Hair_1") && Shown("Ribbon"));
        Do("UiManager CothReloadWinOpen; click ReloadYesBtn");
        // Answering Yes goes back to the saved outfit, so hair 0 is back and the ribbon is gone.
        Assert.False(Shown("ReloadWindow") || Shown("LockWindow") || Shown("Hair_1") || Shown("Ribbon"));
        Assert.True(Part(0, "Hair_0").activeSelf);
    }

    [Fact]
    public void MoveTheCamera()
    {
        FirstRunToPlayArea();
        Do("drag 540 960 840 960");
        // The expected point lies 10 units from the origin in the horizontal plane: 5² + 8.66² ≈
        // 100.
        Assert.Equal((-5f, -8.66f), (MathF.Round(CamPos.x, 2), MathF.Round(CamPos.z, 2)));
        Do("click CamMode0_V");
        Assert.True(Shown("CamMode1_V") && !Shown("CamMode0_V") && Obj("CamMode1_H").activeSelf);
        var at = CamPos;
        // Camera mode 1 moves the camera only by a drag made between AreaPointDown and
        // AreaPointUp.
        Do("UiManager AreaPointDown; drag 540 960 700 1200; UiManager AreaPointUp");
        Assert.NotEqual(at, CamPos);
        Do("click CamMode1_V");
        Assert.True(Shown("CamMode2_V") && !Shown("CamSlideArea"));
        at = CamPos;
        Do("drag 540 960 840 960");
        // In mode 2 the slide area is hidden, so the same drag leaves the camera where it was.
        Assert.Equal(at, CamPos);
        Do("click CamMode2_V");
        Assert.True(Shown("CamMode0_V") && Shown("CamSlideArea"));

        // Spreading the fingers by 300 px zooms in by 300 / 500 degrees, however many frames the move takes.
        Do("pinch 300 600");
        // From the default 10 degrees (see CameraReset below), a 300 px spread gives 10 - 300 /
        // 500 = 9.4.
        Assert.Equal(9.4f, Camera.main.fieldOfView, 3);
        Do("pinch 100 1900; pinch 100 1900");
        // Each 1800 px spread takes off 3.6 degrees; two of them from 9.4 would reach 2.2, so the
        // field of view stops at its floor of 3.
        Assert.Equal(3, Camera.main.fieldOfView);
        Do("pinch 1900 100; pinch 1900 100; pinch 1900 100; pinch 1900 100");
        // Four 1800 px pinches add 14.4 degrees to 3, which would be 17.4, so the field of view
        // stops at its ceiling of 17.
        Assert.Equal(17, Camera.main.fieldOfView);
        Do("click MoveToggle_V");
        // The portrait toggle must also switch on its landscape twin, set ui.isCamMove and disable
        // ui.move.
        Assert.True(On("MoveToggle_H") && ui.isCamMove && !ui.move.enabled);
        Do("UiManager CameraReset");
        Assert.Equal(10, Camera.main.fieldOfView);
    }

    [Fact]
    public void ControlTime()
    {
        FirstRunToPlayArea();
        Do("click TimeToggle_V");
        float t = Time.time;
        Do("wait 1");
        // Time.time adds step * timeScale each frame, so with timeScale at 0 the one-second wait
        // leaves it unchanged. Both sliders show 0.
        Assert.Equal((0f, t, true, 0f, 0f), (Time.timeScale, Time.time, On("TimeToggle_H"), Sld("TimeSlider_V").value, Sld("TimeSlider_H").value));
        Do("click TimeToggle_V");
        // The time slider is the time scale in percent, so a timeScale of 1 shows as 100.
        Assert.Equal((1f, false, 100f), (Time.timeScale, On("TimeToggle_H"), Sld("TimeSlider_H").value));
        Do("click TimeSliderBtn_V");
        Assert.True(Shown("TimeSlider_V") && Obj("TimeSlider_H").activeSelf);
        Do("slide TimeSlider_V 50");
        // 50 on the portrait slider gives timeScale 0.5 and is mirrored to the landscape slider.
        Assert.Equal((0.5f, 50f), (Time.timeScale, Sld("TimeSlider_H").value));
        Do("click TimeSliderBtn_V");
        Assert.False(Shown("TimeSlider_V") || Obj("TimeSlider_H").activeSelf);
    }

    [Fact]
    public void TurnTheDevice()
    {
        FirstRunToPlayArea();
        Do("turn landscape");
        Assert.True(Shown("ScrollView_H") && Shown("Buttons_H") && Shown("LvIcons_H"));
        // Each orientation shows only its own set: the _H objects in landscape and the _V objects
        // in portrait.
        Assert.False(Shown("ScrollView_V") || Shown("Buttons_V") || Shown("LvIcons_V"));
        Do("turn portrait");
        Assert.True(Shown("ScrollView_V") && Shown("Buttons_V") && Shown("LvIcons_V"));
        Assert.False(Shown("ScrollView_H") || Shown("Buttons_H") || Shown("LvIcons_H"));
    }

    [Fact]
    public void SwitchListsToggleHair()
    {
        FirstRunToPlayArea();
        Do("UiManager ScrollChange_V");
        Assert.True(Shown("List_V1") && !Shown("List_V0"));
        // The scroll view's content must follow the list being shown, or scrolling would move the
        // hidden list.
        Assert.Equal("List_V1", Obj("ScrollView_V").GetComponent<ScrollRect>().content.name);
        Do("turn landscape; UiManager ScrollChange_H");
        Assert.True(Shown("List_H1") && !Shown("List_H0"));
        Assert.Equal("List_H1", Obj("ScrollView_H").GetComponent<ScrollRect>().content.name);
        Do("UiManager HairTypeChange");
        // HairTypeChange flips between the two hair objects each time it is called.
        Assert.True(Shown("Ponytail_0") && !Shown("LongHair_0"));
        Do("UiManager HairTypeChange");
        Assert.True(Shown("LongHair_0") && !Shown("Ponytail_0"));
    }

    [Fact]
    public void NameTheCharacter()
    {
        ToMenu();
        Do("type NameInput さくら");
        // The name goes to both labels, and the input field is cleared once it is accepted.
        Assert.Equal(("さくら", "さくら", ""), (Txt("Name_V"), Txt("Name_H"), mg.inputField.text));
        Do("restart; click StartBtn; wait 1.5");
        Assert.Equal("さくら", Txt("Name_V"));
    }

    [Fact]
    public void ReadTheHelp()
    {
        ToMenu();
        Do("click HelpBtn");
        Assert.True(Shown("HelpPlate_0") && Shown("HelpPlate_1") && Shown("HelpPlate_2") && !Shown("LvIcons_V"));
        Do("click HelpClose_0; click HelpClose_1");
        // The plates close one at a time, and the board stays up while any plate is still shown.
        Assert.True(Shown("HelpBoard") && Shown("HelpPlate_2") && !Shown("HelpPlate_1"));
        Do("click HelpClose_2");
        // Closing the last plate hides the board and brings back the level icons hidden while the
        // help was open.
        Assert.True(!Shown("HelpBoard") && Shown("LvIcons_V"));
    }

    [Fact]
    public void DeveloperBanner()
    {
        ToMenu();
        Do("click GraphiteBanner");
        Assert.Equal("Application.OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio", Host.Records.Last());
    }

    [Fact]
    public void ShareAScreenshot()
    {
        FirstRunToPlayArea();
        Do("click TweetBtn");
        // On the default Linux platform the share button posts nothing.
        Assert.DoesNotContain(Host.Records, r => r.StartsWith("SocialConnector"));
        Do("platform android");
        Host.Records.Clear();
        // Invoked directly rather than through Do, so the state before the next frame can be
        // checked: both canvases are hidden at once.
        Obj("TweetBtn").GetComponent<Button>().onClick.Invoke();
        Assert.False(Shown("Canvas_Game") || Shown("Canvas_Front"));
        Host.Frame();
        Assert.True(Shown("Canvas_Game") && Shown("Canvas_Front") && AdManager.adMg.bannerView.isShown);
        // One frame later the banner has been hidden, the screenshot taken and the banner shown
        // again, in that order.
        Assert.Equal(new[] { "AdManager: AdHide -> banner hidden", "Application.CaptureScreenshot screenShot.png", "AdManager: AdShow -> banner shown" }, Host.Records.Take(3));
        // The image path is persistentDataPath joined with the same screenShot.png name passed to
        // CaptureScreenshot.
        Assert.Equal(("3D娘、DX時代へ。\n#3D少女\n", "Android版:https://play.google.com/store/apps/details?id=com.example.game", Application.persistentDataPath + "/screenShot.png"),
            (SocialConnector.Text, SocialConnector.Url, SocialConnector.ImagePath));
        Assert.StartsWith("SocialConnector: PostMessage Twitter", Host.Records.Last());
    }

    [Fact]
    public void BackToTheMenuAutosave()
    {
        FirstRunToPlayArea();
        Do("wait 13");
        Assert.DoesNotContain("DataSave()", Host.Logs);
        Do("wait 1.5");
        // The play area's autosave comes between 13 and 14.5 seconds after arrival.
        Assert.Contains("DataSave()", Host.Logs);
        // Time stopped on the play area does not hold the fade.
        Do("click TimeToggle_V; Manager FadeStart 10");
        Assert.True(Shown("BlackOut"));
        Do("wait 1.5");
        Assert.True(mg.sceneID == 10 && Shown("Canvas_Menu") && !Shown("BlackOut") && !Shown("Canvas_Game"));
        // Returning to the menu puts timeScale back to 1 after the toggle set it to 0.
        Assert.Equal(1, Time.timeScale);

        Do("UiManager GoToBtnSet; click GoTo_Area_0; wait 2.5");
        // Clearing the logs first makes sure the save checked below comes from this return through
        // the load gauge.
        Host.Logs.Clear();
        Do("Manager LoadGaugeStart 10");
        Assert.True(Shown("LoadGauge"));
        Do("wait 2.5");
        Assert.True(mg.sceneID == 10 && Shown("Canvas_Menu") && !Shown("LoadGauge"));
        Assert.Contains("DataSave()", Host.Logs);
    }

    [Fact]
    public void Sound()
    {
        Do("click StartBtn");
        var se = GameObject.FindGameObjectsWithTag("seObj");
        // Starting plays voice vo_1, music bgm_1 and one sound-effect object tagged seObj playing
        // se_4.
        Assert.Equal(("vo_1", "bgm_1", "se_4"), (Clip("VoicePlayer"), Clip("SoundManager"), se.Single().GetComponent<AudioSource>().clip.name));
        var bgm = Obj("SoundManager").GetComponent<AudioSource>();
        Assert.True(bgm.loop && bgm.volume == 0.5f);
        Do("wait 1");
        // The sound-effect object is gone one second later.
        Assert.Empty(GameObject.FindGameObjectsWithTag("seObj"));
        Do("wait 2; click CamMode0_V");
        Assert.Equal("se_1", GameObject.FindGameObjectsWithTag("seObj").Single().GetComponent<AudioSource>().clip.name);
        Do("Manager FadeStart 10; wait 1.5; click AcceptBtn; wait 1.2");
        // Claiming points back on the menu plays voice vo_2.
        Assert.Equal("vo_2", Clip("VoicePlayer"));
    }

    [Fact]
    public void TapEffects()
    {
        FirstRunToPlayArea();
        Do("tap 300 1500");
        var ripple = Under("Canvas_Front", "TapRipple").Single().transform;
        // On a 1080 × 1920 screen, (300, 1500) is (-240, +540) from the centre (540, 960), where
        // the ripple appears at scale 1.
        Assert.Equal((-240f, 540f, 1f), (MathF.Round(ripple.position.x), MathF.Round(ripple.position.y), ripple.localScale.x));
        Do("wait 1");
        Assert.Empty(Under("Canvas_Front", "TapRipple"));
        Do("turn landscape; tap 960 540");
        // In landscape the ripple is drawn at half scale.
        Assert.Equal(0.5f, Under("Canvas_Front", "TapRipple").Single().transform.localScale.x);

        Do("turn portrait; click CamMode0_V; click CamMode1_V; tap 540 960");
        Assert.DoesNotContain("BustTouch!!!!!!!", Host.Logs);
        Do("tap 540 672");
        // Only the tap at (540, 672) logs the bust touch; the tap at the screen centre does not.
        Assert.Contains("BustTouch!!!!!!!", Host.Logs);
        Do("wait 1; TouchObj_Head ClickAction; drag 540 960 560 900");
        // A drag after the head touch leaves a character effect on the front canvas.
        Assert.NotEmpty(Under("Canvas_Front", "TapCharaEffect"));
    }

    [Fact]
    public void Ads()
    {
        var ad = AdManager.adMg;
        Do("click StartBtn; wait 1");
        // One second after the start only the rectangle ad is up; by three seconds it is destroyed
        // and the banner is shown.
        Assert.True(ad.rectangleView.isShown && !ad.bannerView.isShown);
        Do("wait 2");
        Assert.True(ad.bannerView.isShown && ad.rectangleView.isDestroyed);
        Host.Records.Clear();
        Do("Manager FadeStart 10; wait 1.5");
        // Single makes sure the return to the menu requests the banner exactly once and records
        // nothing else.
        Assert.Equal("AdManager: RequestBanner -> banner shown", Host.Records.Single());
    }

    [Fact]
    public void KeepProgress()
    {
        ToMenu();
        Do("click AcceptBtn; wait 1.5; UiManager AccChangeBtn 1; click UnlockBtn; type NameInput さくら");
        Do("UiManager GoToBtnSet; click GoTo_Area_0; click PlayBtn; wait 9; click CamMode0_V; click CamMode1_V");
        UnityEngine.Random.InitState(14);
        // The play area's autosave keeps the exp.
        Do("TouchObj_Bust ClickAction; wait 1; TouchObj_Head ClickAction; wait 15");
        var before = (Txt("LvNum_V"), Fill("ExpGauge_V"), Txt("LovePoint"), Secs(Txt("AcceptTime")));
        // 10,000 claimed minus the 3,000 glasses leaves 7,000, and seed 14 on the bust gives level
        // 2 as in PetTheCharacter. The 15 s wait passes the play area's autosave.
        Assert.Equal(("2", "7,000"), (before.Item1, before.Item3));

        // Closed and started again straight from the play area.
        Do("restart; click StartBtn; wait 1.5");
        Assert.Equal((before.Item1, before.Item2, before.Item3, "さくら"), (Txt("LvNum_V"), Fill("ExpGauge_V"), Txt("LovePoint"), Txt("Name_V")));
        // The restart and the 1.5 s wait can take up to three seconds off the countdown.
        Assert.InRange(Secs(Txt("AcceptTime")), before.Item4 - 3, before.Item4);
        Assert.True(Part(0, "Glasses").activeSelf);
        // The glasses were bought, so taking them off and putting them on again must not open the
        // lock window.
        Do("UiManager AccChangeBtn 1; UiManager AccChangeBtn 1");
        Assert.False(Shown("LockWindow"));
    }
}
