// The game's scene, as Unity would load it: every object the game's fields and lookups need, with the values
// and event wiring its inspector would hold. Built with the roots inactive, then switched on so the engine
// runs Awake, then Start before the first frame. Shared by the example start and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    // The scene's roots, so that objects that are hidden can be found by name too.
    public static readonly List<GameObject> Roots = new List<GameObject>();

    // Camera setup: MouseMove orbits CameraTarget (chest height) at CamDistance, straight on by default, with
    // a vertical field of view of 10 degrees.
    public static readonly Vector3 CameraTarget = new Vector3(0, 1.2f, 0);
    public const float CamDistance = 10, CamFov = 10;
    // Where a tap hits the touch spheres, as fractions of the screen (x, y from the bottom left): the head at
    // the centre, the bust a little lower.
    public static readonly Vector2 HeadTap = new Vector2(0.5f, 0.5f), BustTap = new Vector2(0.5f, 0.35f);

    public static void Build()
    {
        Roots.Clear();
        var prefabs = Root("Prefabs");  // prefabs stay under this holder, never switched on

        // --- The behaviours with their own objects ---
        var mg = Root("Manager").AddComponent<Manager>();
        var ui = Root("UiManager").AddComponent<UiManager>();
        var sd = Root("SoundManager").AddComponent<SoundManager>();
        var stock = Root("StockList").AddComponent<StockList>();
        Root("NotifyPlugin").AddComponent<NotifyPlugin>();
        Root("TouchManager").AddComponent<TouchManager>();
        var swapper = Root("Swapper").AddComponent<Swapper>();
        Root("AnimatorController").AddComponent<AnimatorController>().animators = new Animator[2];
        Root("ActivityIndicator").AddComponent<ActivityIndicator>();
        Root("AdManager").AddComponent<AdManager>();
        Root("MaioInitializer").AddComponent<MaioInitializer>();

        // --- Sound: blank placeholder clips, a prefab player for the sound effects, one source for voices ---
        sd.bgmVolume = new[] { 0.5f };
        sd.audioClip_SE = Clips("se", 4, 0.5f);
        sd.audioClip_VO = Clips("vo", 14, 1.5f);
        sd.audioClip_BGM = new AudioClip[1];
        sd.audioSource_BGM = new AudioSource[1];
        sd.sePlayer = Make("SePlayer", prefabs);
        sd.sePlayer.tag = "seObj";
        sd.sePlayer.AddComponent<AudioSource>();
        sd.voAudio = Make<AudioSource>("VoicePlayer", sd.gameObject);

        // --- Owned items and the item table ---
        stock.item_list = ScriptableObject.CreateInstance<Entity_item_list>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "item_list.json")), stock.item_list);
        stock.stockList_Body = new List<int> { 0 };
        stock.stockList_Eye = new List<int> { 0 };
        stock.stockList_Hair = new List<int> { 0 };
        stock.stockList_Bikini = new List<int> { 0 };
        stock.stockList_Acc = new List<int>();

        // --- The character: two bodies (0 uniform, 1 swimsuit), each with its hair styles, bikinis, eyes and accessories (the swimsuit has no ribbon) ---
        mg.accName = new[] { "Catear", "Glasses", "Ribbon" };
        var chara = Root("Chara");
        ui.hairObj = new GameObject[2];
        ui.hair_bObj = new GameObject[2];
        for (int b = 0; b < 2; b++)
        {
            var body = Make("Body_" + b, chara);
            body.AddComponent<Animator>();
            for (int h = 0; h < 2; h++) Mesh("Hair_" + h, body, h == 0).material = Mat("hair");
            for (int k = 0; k < 2; k++) Mesh("Bikini_" + k, body).material = Resources.Load<Material>("Materials/bikini_0");
            Mesh("Eye", body).materials = new[] { Resources.Load<Material>("Materials/eye_0_0"), Resources.Load<Material>("Materials/eye_0_1") };
            foreach (string acc in mg.accName.Where(a => b == 0 || a != "Ribbon")) Mesh(acc, body, false).material = Mat(acc.ToLowerInvariant());
            ui.hairObj[b] = Make("LongHair_" + b, body);
            ui.hair_bObj[b] = Make("Ponytail_" + b, body, false);
        }
        var target = Make("CameraTarget", chara);
        target.transform.position = CameraTarget;
        TouchSphere("TouchObj_Head", chara, HeadTap, 0.15f);
        TouchSphere("TouchObj_Bust", chara, BustTap, 0.1f).tag = "Bust";
        swapper.character = new GameObject[2];
        swapper.index = 0;

        // --- Main camera, orbiting the target; the stage with its floor plane and the two play areas ---
        var camObj = Root("Main Camera");
        camObj.tag = "MainCamera";
        camObj.AddComponent<Camera>().fieldOfView = CamFov;
        camObj.AddComponent<Animator>();
        var move = camObj.AddComponent<MouseMove>();
        move.target = target.transform;
        move.distance = CamDistance;
        move.x = move.defCamX = 0;
        move.y = move.defCamY = 0;
        camObj.transform.position = CameraTarget + Vector3.back * CamDistance;
        ui.mainCamObj = camObj;
        ui.moveYpos = CameraTarget.y;
        var stage = Root("Stage");
        ui.planeMr = Mesh("Plane", stage);
        ui.planeMr.material = Mat("floor");
        mg.areaObj = Many(2, i => Make("Area_" + i, stage, false));

        // --- Canvases ---
        mg.canvas_Title = Canvas("Canvas_Title");
        mg.canvas_Menu = Canvas("Canvas_Menu");
        mg.canvas_Game = Canvas("Canvas_Game");
        mg.canvas_Load = Canvas("Canvas_Load");
        mg.canvas_Front = Canvas("Canvas_Front");
        mg.rt = (RectTransform)mg.canvas_Front.transform;
        mg.rt.sizeDelta = new Vector2(1080, 1920);
        var title = mg.canvas_Title; var menu = mg.canvas_Menu; var game = mg.canvas_Game; var front = mg.canvas_Front;

        // Title and loading
        Label("TitleLogo", title, "3D少女");
        Btn("StartBtn", title, () => Manager.mg.TitleBtn(), "スタート");
        mg.loadGaugeObj = Make<Image>("LoadGauge", mg.canvas_Load).gameObject;

        // Front: fade, level-up text, level icons (portrait / landscape) with gauge, level and name, help
        mg.blkOutObj = Make<Image>("BlackOut", front, false).gameObject;
        var lvUp = Label("LvUpText", front, "LOVE LEVEL UP!");
        lvUp.transform.localScale = new Vector3(1, 0, 1);
        mg.lvUpTxtObj = lvUp.gameObject;
        mg.lvIconSetObj = Many(2, i => Make<Image>("LvIcons_" + "VH"[i], front, false).gameObject);
        mg.expGaugeImg = Many(2, i => Make<Image>("ExpGauge_" + "VH"[i], mg.lvIconSetObj[i]));
        mg.lvNumTxt = Many(2, i => Label("LvNum_" + "VH"[i], mg.lvIconSetObj[i]));
        mg.nameTxt = Label("Name_V", mg.lvIconSetObj[0]);
        mg.nameTxt_H = Label("Name_H", mg.lvIconSetObj[1]);
        mg.helpBoardObj = Make<Image>("HelpBoard", front, false).gameObject;
        mg.helpPlateObj = Many(3, i => Make<Image>("HelpPlate_" + i, mg.helpBoardObj).gameObject);
        for (int i = 0; i < 3; i++) { int n = i; Btn("HelpClose_" + i, mg.helpPlateObj[i], () => Manager.mg.HelpPlateCloseBtn(n), "閉じる"); }
        ui.maioDebugObj = Label("MaioDebug", front, "maio debug", false).gameObject;

        // Menu: points and their claim button, name, developer banner, dressing windows
        mg.lovePtTxt = Label("LovePoint", menu, "0");
        mg.acceptTimeText = Label("AcceptTime", Btn("AcceptBtn", menu, () => Manager.mg.AcceptMoneyBtn()).gameObject);
        mg.inputField = Make<InputField>("NameInput", menu);
        mg.inputField.onEndEdit.AddListener(s => Manager.mg.InputName());
        Btn("GraphiteBanner", menu, () => Manager.mg.GraphiteBannerBtn(), "Example Studio");
        Btn("HelpBtn", menu, () => Manager.mg.HelpPlateOpenBtn(), "？");
        swapper.arrowObj = Make("ArrowBtns", menu);
        ui.arrowBtn = new[] { Btn("ArrowLeft", swapper.arrowObj, null, "◀"), Btn("ArrowRight", swapper.arrowObj, null, "▶") };
        var colourPanels = new[] { "BikiniColor", "HairColor", "EyeColor" };
        ui.sliderObj = Many(3, i => Make<Image>(colourPanels[i] + "Panel", menu, false).gameObject);
        ui.bikiniColorSlider = Many(3, i => Sld("BikiniColor_" + "RGB"[i], ui.sliderObj[0], 100, 50, v => UiManager.uiMg.BikiniTypeColorSet(i)));
        ui.hairColorSlider = Many(3, i => Sld("HairColor_" + "RGB"[i], ui.sliderObj[1], 100, 50, v => UiManager.uiMg.HairTypeColorSet(i)));
        ui.eyeColorSlider = Many(3, i => Sld("EyeColor_" + "RGB"[i], ui.sliderObj[2], 100, 100, v => UiManager.uiMg.EyeColorSet(i)));
        ui.goToBtnObj = Make<Image>("GoToBtns", menu, false).gameObject;
        for (int i = 0; i < 2; i++) { int n = i; Btn("GoTo_Area_" + i, ui.goToBtnObj, () => UiManager.uiMg.GoToBtn(n), "エリア" + (i + 1)); }
        ui.txtObj = new[] { Label("GoText", menu, "さあ、出発！", false).gameObject, Label("StayText", menu, "また今度ね…", false).gameObject };
        mg.lockWinObj = Make<Image>("LockWindow", menu, false).gameObject;
        mg.lockWinNameTxt = Label("LockName", mg.lockWinObj);
        mg.lockWinPtTxt = Label("LockPoint", mg.lockWinObj);
        mg.lockWinTxt = Label("LockText", mg.lockWinObj);
        mg.unLockBtn = Btn("UnlockBtn", mg.lockWinObj, null, "解除");
        Btn("LockCloseBtn", mg.lockWinObj, () => UiManager.uiMg.LockWindowClose(), "×");
        ui.MaioWinObj = Make<Image>("MaioWindow", menu, false).gameObject;
        Label("MaioText", ui.MaioWinObj, "動画を見てお着替えを保存してね！");
        Btn("PlayBtn", ui.MaioWinObj, () => MaioInitializer.maioMg.MaioPlayBtn(), "動画を見る");
        Btn("MaioCloseBtn", ui.MaioWinObj, () => UiManager.uiMg.MaioWindowClose(), "×");
        ui.messWinObj = Make<Image>("MessWindow", menu, false).gameObject;
        ui.messWinTxt = Label("MessText", ui.messWinObj);
        Btn("MessOkBtn", ui.messWinObj, () => UiManager.uiMg.MessWindowClose(), "OK");
        ui.reChkWin = Make<Image>("ReloadWindow", menu, false).gameObject;
        Label("ReloadText", ui.reChkWin, "保存したお着替えに戻しますか？");
        Btn("ReloadYesBtn", ui.reChkWin, () => UiManager.uiMg.CothReloadAct(), "はい");
        Btn("ReloadNoBtn", ui.reChkWin, () => UiManager.uiMg.CothReloadWinClose(), "いいえ");

        // Play area: a scroll view and a button set for each orientation (0 portrait "_V", 1 landscape "_H")
        ui.camSlideAreaObj = Make<Image>("CamSlideArea", game).gameObject;
        Btn("TweetBtn", game, () => Manager.mg.TweetBtn(), "シェア");
        ui.vScrollObj = Make("ScrollView_V", game);
        ui.hScrollObj = Make("ScrollView_H", game, false);
        ui.vBtnObj = Make("Buttons_V", game);
        ui.hBtnObj = Make("Buttons_H", game, false);
        ui.scrollBar_vObj = Many(2, i => Make<Image>("List_V" + i, ui.vScrollObj, i == 0).gameObject);
        ui.scrollBar_hObj = Many(2, i => Make<Image>("List_H" + i, ui.hScrollObj, i == 0).gameObject);
        ui.scrollRect = new[] { ui.vScrollObj.AddComponent<ScrollRect>(), ui.hScrollObj.AddComponent<ScrollRect>() };
        ui.scrollRect[0].content = (RectTransform)ui.scrollBar_vObj[0].transform;
        ui.scrollRect[1].content = (RectTransform)ui.scrollBar_hObj[0].transform;
        var sets = new[] { ui.vBtnObj, ui.hBtnObj };
        ui.camModeBtnObj = Many(3, m => Btn("CamMode" + m + "_V", sets[0], () => UiManager.uiMg.CameraModeChangeBtn(0), "カメラ" + m, m == 0).gameObject);
        ui.camModeBtnObj_H = Many(3, m => Btn("CamMode" + m + "_H", sets[1], () => UiManager.uiMg.CameraModeChangeBtn(1), "カメラ" + m, m == 0).gameObject);
        ui.moveToggle = Many(2, i => Tgl("MoveToggle_" + "VH"[i], sets[i], on => UiManager.uiMg.MoveBtn(i)));
        ui.timeToggle = Many(2, i => Tgl("TimeToggle_" + "VH"[i], sets[i], on => UiManager.uiMg.StopBtn(i)));
        for (int i = 0; i < 2; i++) Btn("TimeSliderBtn_" + "VH"[i], sets[i], () => UiManager.uiMg.TimeSliderBtn(), "速さ");
        ui.timeScaleSlider = Many(2, i => Sld("TimeSlider_" + "VH"[i], sets[i], 200, 100, v => UiManager.uiMg.TimeScaleSet(i), false));

        // --- Manager's values ---
        mg.charaName = "ひなた";
        mg.lovePointMax = 99999999;
        mg.lovePoint = 0;
        mg.loveLvMax = 99;
        mg.loveExpMax = 1000000;
        mg.acceptTimeMax = 600;
        mg.loadTime = 2;
        mg.nadeTime = 1;
        mg.nadeEfTime = 0.1f;
        mg.menuCamYpos = 1;
        mg.accTotalNum = 3;
        mg.hairTotalNum = 2;
        mg.eyeTotalNum = 3;
        mg.bikiniTotalNum = 2;
        mg.eyeIndex = new int[2];
        mg.hairColNum = new float[3];
        mg.bikiniColNum = new float[3];
        mg.eyeColNum = new float[3];
        mg.charaObj = chara;

        // --- Effect prefabs ---
        mg.tapRippleObj = Make<Image>("TapRipple", prefabs).gameObject;
        mg.tapCharaObj = Make<Image>("TapCharaEffect", prefabs).gameObject;
        mg.pointEfObj = Make<Image>("PointEffect", prefabs).gameObject;
        mg.pointEfObj.AddComponent<Rigidbody2D>();

        // The scene is loaded: everything but the prefab holder comes on (Awake now, Start before the first frame).
        foreach (var root in Roots) if (root != prefabs) root.SetActive(true);
    }

    // --- Helpers ---

    // Any object of the scene by name, shown or hidden.
    public static GameObject Find(string name)
    {
        return Roots.SelectMany(r => GetAllChildren.GetAll(r).Prepend(r)).FirstOrDefault(o => o.name == name);
    }

    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // A root object, built inactive.
    static GameObject Root(string name)
    {
        var go = Make(name, null, false);
        Roots.Add(go);
        return go;
    }

    static GameObject Canvas(string name)
    {
        var go = Root(name);
        go.AddComponent<RectTransform>();
        return go;
    }

    static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

    static AudioClip[] Clips(string prefix, int n, float seconds)
    {
        return Many(n, i => AudioClip.Create(prefix + "_" + (i + 1), (int)(44100 * seconds), 1, 44100, false));
    }

    static Material Mat(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    static MeshRenderer Mesh(string name, GameObject parent, bool active = true) { return Make<MeshRenderer>(name, parent, active); }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Make<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick, string label = null, bool active = true)
    {
        var b = Make<Button>(name, parent, active);
        b.gameObject.AddComponent<Image>();
        if (label != null) Label("Text", b.gameObject, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    // The value is set before the listener is added, as the inspector's value is.
    static Slider Sld(string name, GameObject parent, float max, float value, UnityAction<float> changed, bool active = true)
    {
        var s = Make<Slider>(name, parent, active);
        s.minValue = 0;
        s.maxValue = max;
        s.value = value;
        s.onValueChanged.AddListener(changed);
        return s;
    }

    static Toggle Tgl(string name, GameObject parent, UnityAction<bool> changed)
    {
        var t = Make<Toggle>(name, parent);
        t.onValueChanged.AddListener(changed);
        return t;
    }

    // A touch sphere in front of the camera's default position, where the ray through the given screen point
    // (fractions of the screen) reaches the target's depth.
    static GameObject TouchSphere(string name, GameObject parent, Vector2 tap, float radius)
    {
        var go = Make(name, parent);
        float halfHeight = CamDistance * (float)Math.Tan(CamFov * Mathf.Deg2Rad / 2);
        go.transform.position = CameraTarget + Vector3.up * ((tap.y - 0.5f) * 2 * halfHeight);
        go.AddComponent<SphereCollider>().radius = radius;
        go.AddComponent<TouchObj>();
        return go;
    }
}
