/*
 * Runs the app's scenes, its affection level, experience and point economy, its saving, and its
 * timed point reward. At Start it loads saved values, locates each character's body, accessory,
 * hair, bikini and eye objects by child name, and fills the lookup arrays on UiManager. It then
 * opens the title screen through SceneChange. Update drives per-frame work: tap effects, the
 * stroke timer, a one-second reward countdown, the rolling point display, the gradual experience
 * gain with level-ups, and a 15-second autosave on the play screen. Scene switches go either
 * through FadeStart (fade to black) or LoadGaugeStart (a timed load screen); both end in
 * SceneChange.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
	//Manager型の静的な変数mgを用意し、この次に定義しているManager classが入る。
	public static Manager mg;
    /// <summary>
    /// シーン参照用
    /// </summary>
    public int sceneID = 0;
    /// <summary>
    /// Set by SceneChange to the scene that was active before the switch. Case 10 reads it to
    /// choose between starting the BGM and clearing seObj-tagged objects, then overwrites it with
    /// 10.
    /// </summary>
    public int sceneIdBefore = 0;
    /// <summary>
    /// キャラ名文字列
    /// </summary>
    public string charaName;
    //ラブポイント最大値
    public long lovePointMax;
    //ラブポイント
    public long lovePoint;
    /// <summary>
    /// The number shown in lovePtTxt. On the menu, Update moves it toward lovePoint so the point
    /// display counts up instead of jumping.
    /// </summary>
    public long lovePointShow;
    [NonSerialized]
    public long salePoint;
    //ラブポイント重ね掛け数
    public int loveLvMax;
    /// <summary>
    /// ラブレベル
    /// </summary>
    public int loveLv;
    /// <summary>
    /// The level captured when AddExpStart begins a gain, before any level-up during the animation
    /// changes loveLv.
    /// </summary>
    public int loveLvTemp;
    /// <summary>
    /// ラブ経験値最大値
    /// </summary>
    public int loveExpMax;
    //ラブ経験値デフォルト値
    public int loveExp = 0;

    //加算用経験値
    [NonSerialized]
    public int addExp;
    //次レベルまでの経験値
    public int nextLvExp;
    //レベル上がる前のレベルのマックス経験値
    public int nextLvExpBefore;
    //加算開始直前の経験値
    [NonSerialized]
    public int expTemp;
    [NonSerialized]
    public int bodyId;
    /// <summary>
    /// Selection indices saved and restored by ModelDataSave and ModelDataLoad. swapIndex is copied
    /// from Swapper.index in DataSync and passed to SwapAct on load.
    /// </summary>
    public int swapIndex = 0;
    public int hairIndex = 0;
    public int[] eyeIndex;
    public int bikiniIndex = 0;
    public int areaIndex = 0;
    public int accTotalNum;
    public int hairTotalNum;
    public int eyeTotalNum;
    public int bikiniTotalNum;
    [NonSerialized]
    public float nadeTime;
    [NonSerialized]
    public float nadeTimeCt;
    /// <summary>
    /// Slider values per color channel. DataSync and the *ColDataSet methods use indices 0 to 2, so
    /// each array needs at least three entries.
    /// </summary>
    public float[] hairColNum;
    public float[] bikiniColNum;
    public float[] eyeColNum;
    public float menuCamYpos;
    public float loadTime;
    public float nadeEfTime;
    public bool[] isAccSet;
    /// <summary>
    /// isAccSet holds the loaded accessory state that AccDataSet applies. isAccSetNow is the copy
    /// that ModelDataSave writes under the "isAccSet" key.
    /// </summary>
    public bool[] isAccSetNow;

    public bool isStart = false;
    public bool isNade = false;
    public bool isExpUp = false;

    //ストック内のアクセサリー名の列挙
    public string[] accName;

    public GameObject canvas_Title;
    public GameObject canvas_Menu;
    public GameObject canvas_Game;
    public GameObject canvas_Load;
    public GameObject canvas_Front;
    public GameObject charaObj;
    public GameObject[] lvIconSetObj;
    public GameObject[] areaObj;
    public GameObject loadGaugeObj;
    public GameObject blkOutObj;
    public GameObject tapRippleObj;
    public GameObject tapCharaObj;
    public GameObject pointEfObj;
    public Image[] expGaugeImg;
    public Text[] lvNumTxt;
    public Text lovePtTxt;
    public GameObject lvUpTxtObj;
    public GameObject lockWinObj;
    public Text lockWinTxt;
    public Text lockWinPtTxt;
    public Text lockWinNameTxt;
    public Button unLockBtn;
    public RectTransform rt;

    /// <summary>
    /// Times in DateTime ticks (100 ns units), except dateTimeAppDiffe, which holds whole seconds
    /// to subtract from acceptTime.
    /// </summary>
    public long dateTimeAppStart;
    public long dateTimeAppQuit;
    public long dateTimeAppDiffe;
    public float appTimer;
    public float saveTimer;
    const string graphiteGoogleURL = "https://play.google.com/store/apps/developer?id=ExampleStudio";
    const string gameGoogleURL = "https://play.google.com/store/apps/details?id=com.example.game";
    const string graphiteAppleURL = "https://itunes.apple.com/jp/developer/example-studio/id000000000";
    const string gameAppleURL = "https://itunes.apple.com/jp/app/id000000000";

    /// <summary>
    /// acceptPt is the reward granted by AcceptMoneyBtn and is recomputed in NextExpSet. acceptTime
    /// is the remaining wait in seconds. acceptWait is 1 while counting down and 0 when the reward
    /// can be claimed.
    /// </summary>
    public long acceptPt;
    public int acceptTime;
    public int acceptTimeMax;
    public int acceptWait;
    public string buyOk_Txt = "消費してロック解除可能です。";
    
    public string buyNo_Txt = "ポイントが足りません。";
    const string sisterGameAppleURL = "";
	string sisterGameURL = "https://play.google.com/store/apps/details?id=com.example.sistergame";

    public Text acceptTimeText;
    public InputField inputField;
    public Text nameTxt;
    public Text nameTxt_H;
    public GameObject helpBoardObj;
    public GameObject[] helpPlateObj;

    //Awake()
    void Awake()
    {
        //Awakeはこのクラスのインスタンスが作られる時に必ず一度だけ行われる。
        //Awakeの中に変数mgが入る事で静的化され、他のスクリプトからもこのクラスの変数や関数を参照する事が容易になる。
        mg = this;
    }

    //Start()
    void Start()
    {
        // The order matters. DataLoad must run before the arrays below because it sets level,
        // experience and time data and fills the UI texts. SwapperInit runs only after every
        // character slot has been replaced by its Body object.
        ActivityIndicator.aci.Show();
        DataLoad();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Ads are set up only if a carrier or LAN connection is reachable at startup. When
        // offline, AdManagerInit is skipped.
        NetWorkCheck();

        // Sized from accTotalNum, so accTotalNum and accName must already be set. Each UiManager
        // table has one row per entry in Swapper.character.
        isAccSet = new bool[accTotalNum];
        isAccSetNow = new bool[accTotalNum];
        UiManager.uiMg.acc_Obj = new GameObject[Swapper.swapper.character.Length, accTotalNum];
        UiManager.uiMg.hairType_Obj = new GameObject[Swapper.swapper.character.Length, hairTotalNum];
        UiManager.uiMg.hairTypeRen = new Renderer[Swapper.swapper.character.Length, hairTotalNum];
        UiManager.uiMg.bikiniTypeRen = new Renderer[Swapper.swapper.character.Length, 2];
        UiManager.uiMg.eyeRen = new Renderer[Swapper.swapper.character.Length];
        UiManager.uiMg.catMimiRen = new Renderer[Swapper.swapper.character.Length];

        for (int i = 0; i < Swapper.swapper.character.Length; i++)
        {
            //Bodyオブジェクトを取得
            foreach (GameObject child in GetAllChildren.GetAll(charaObj))
            {
                // Matches children named "Body_0", "Body_1" and so on. Each match replaces the
                // character slot with that body and takes its Animator, so the searches below run
                // under the body object.
                if (child.name == "Body_" + i)
                {
                    Swapper.swapper.character[i] = child;
                    AnimatorController.animCon.animators[i] = child.GetComponent<Animator>();
                    if (i == Swapper.swapper.character.Length - 1)
                    {
                        break;
                    }
                }
            }
            //アクセサリーを取得
            for (int j = 0; j < accTotalNum; j++)
            {
                foreach (GameObject child in GetAllChildren.GetAll(Swapper.swapper.character[i]))
                {
                    // An accessory is matched by its exact name in accName[j]. A name that no
                    // child carries leaves that slot null, and AccObjSet skips null slots.
                    if (child.name == accName[j])
                    {
                        UiManager.uiMg.acc_Obj[i, j] = child;
                        // The accessory named "Catear" also has its Renderer kept in catMimiRen.
                        if (child.name == "Catear")
                        {
                            UiManager.uiMg.catMimiRen[i] = child.GetComponent<Renderer>();
                        }
                        if (i == Swapper.swapper.character.Length - 1 && j == accTotalNum - 1)
                        {
                            break;
                        }
                    }
                }
            }
            //髪形の種類を取得
            for (int h = 0; h < hairTotalNum; h++)
            {
                foreach (GameObject child in GetAllChildren.GetAll(Swapper.swapper.character[i]))
                {
                    // Hair variants must be named "Hair_0" up to "Hair_" + (hairTotalNum - 1).
                    if (child.name == "Hair_" + h)
                    {
                        UiManager.uiMg.hairType_Obj[i, h] = child;
                        UiManager.uiMg.hairTypeRen[i, h] = UiManager.uiMg.hairType_Obj[i, h].GetComponent<Renderer>();
                        if (i == Swapper.swapper.character.Length - 1 && h == hairTotalNum - 1)
                        {
                            break;
                        }
                    }
                }
            }
            //ビキニの種類を取得
            for (int h = 0; h < 2; h++)
            {
                foreach (GameObject child in GetAllChildren.GetAll(Swapper.swapper.character[i]))
                {
                    if (child.name == "Bikini_" + h)
                    {
                        UiManager.uiMg.bikiniTypeRen[i, h] = child.GetComponent<Renderer>();
                        if (i == Swapper.swapper.character.Length - 1 && h == 1)
                        {
                            break;
                        }
                    }
                }
            }
            foreach (GameObject child in GetAllChildren.GetAll(Swapper.swapper.character[i]))
            {
                if (child.name == "Eye")
                {
                    UiManager.uiMg.eyeRen[i] = child.GetComponent<Renderer>();
                    if (i == Swapper.swapper.character.Length - 1)
                    {
                        break;
                    }
                }
            }
        }


        Swapper.swapper.SwapperInit();
        ActivityIndicator.aci.Hide();
        SceneChange(0);
    }

    public void NetWorkCheck()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                AdManagerInit();
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                AdManagerInit();
                break;
        }
    }

    /// <summary>
    /// アドマネージャーを初期化
    /// </summary>
    void AdManagerInit()
    {
        AdManager.adMg.AdInit();
        MaioInitializer.maioMg.MaioInit();
    }

    void Update()
    {
        // With no stroke running, each new press spawns the general tap ripple at the pointer.
        if (!isNade)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TapRippleInst(tapRippleObj);
            }
        }
        if (isNade)
        {
            // While a stroke is active and the button is held, the character effect is spawned at
            // most once per 0.1 s of unscaled time.
            if (Input.GetMouseButton(0))
            {
                nadeEfTime -= Time.unscaledDeltaTime;
                if (nadeEfTime <= 0)
                {
                    TapRippleInst(tapCharaObj);
                    nadeEfTime = 0.1f;
                }
            }
        }
        // The stroke ends after nadeTime seconds of real time, counted from NadeStart whether or
        // not the button is held.
        if (isNade)
        {
            nadeTimeCt += Time.unscaledDeltaTime;
            if (nadeTimeCt >= nadeTime)
            {
                isNade = false;
                nadeTimeCt = 0;
            }
        }
        // Outside the title, whole elapsed seconds are fed to the reward countdown through
        // DateTimeFormatActive.
        if (sceneID != 0)
        {
            appTimer += Time.unscaledDeltaTime;
            // Whole seconds are counted off in real time, unaffected by Time.timeScale. Each call
            // removes one second, and any fraction over the second is dropped.
            if (appTimer >= 1f)
            {
                DateTimeFormatActive(1);
                appTimer = 0;
            }
        }
        if (sceneID == 10)
        {
            // The step is a thirtieth of the total plus 99, so large totals catch up in about
            // thirty frames. If the step overshoots, the else branch snaps the display back to
            // lovePoint on the next frame. For example, lovePoint 30000 with a display of 0 adds
            // 1099 per frame.
            if (lovePoint > lovePointShow)
            {
                lovePointShow += (lovePoint / 30) + 99;
                LovePtTextReplace();
            }
            else
            {
                lovePointShow = lovePoint;
                LovePtTextReplace();
            }
        }

        if(isExpUp)
        {
            // This crosses at most one level per frame. LvUpAct raises loveLv and recomputes
            // nextLvExp, so a gain that spans several levels levels up over several frames while
            // loveExp keeps rising.
            if(loveExp >= nextLvExp)
            {
                LvUpAct();
                ExpGaugeSet(loveExp);

            }
            // Ends the animation exactly on the target expTemp + addExp. Because loveExp now
            // equals the target, the next check fails in the same frame.
            if(expTemp + addExp <= loveExp)
            {
                loveExp = expTemp + addExp;
                ExpGaugeSet(loveExp);
                isExpUp = false;
                addExp = 0;
            }
            if(expTemp + addExp > loveExp)
            {
                // Adds one tenth of the gain per frame, so a gain takes about ten frames. A gain
                // below 10 steps by 1, so the clamp above still finishes it.
                loveExp += Math.Max(addExp / 10, 1);
                ExpGaugeSet(loveExp);
            }
        }

        // Autosaves every 15 unscaled seconds while on the play screen. LoadGaugeStart resets the
        // timer.
        if(sceneID == 20)
        {
            saveTimer += Time.unscaledDeltaTime;
            if(saveTimer >= 15f)
            {
                DataSave();
                saveTimer = 0;
            }
        }
    }

    public void LovePtTextReplace()
    {
        // "N0" adds group separators with no decimals, using the current culture. For example,
        // 1234567 shows as "1,234,567" in cultures that group with commas.
        lovePtTxt.text = lovePointShow.ToString("N0");
    }

    public void DateTimeFormat()
    {
        // Elapsed time since the last TimeDataSave, in seconds: ticks are 100 ns, so dividing by
        // 10,000,000 gives seconds. With no saved quit time, the default is the current start
        // time, so the difference is 0.
        dateTimeAppStart = System.DateTime.Now.Ticks;
        string dateTimeAppQuitString = PlayerPrefs.GetString("datetimeappquit", dateTimeAppStart.ToString());
        dateTimeAppQuit = Convert.ToInt64(dateTimeAppQuitString);
        dateTimeAppDiffe = (dateTimeAppStart - dateTimeAppQuit) / 10000000;

        AcceptTimeCount();
    }

    public void DateTimeFormatActive(long timer)
    {
        dateTimeAppDiffe = timer;
        AcceptTimeCount();
    }

    void AcceptTimeCount()
    {
        if (acceptWait == 1)
        {
            // The countdown text is minutes and seconds, each padded to two digits. For example,
            // 125 seconds gives "02:05". When no wait is running, the label shows the reward
            // amount instead.
            acceptTime -= (int)dateTimeAppDiffe;
            acceptTimeText.text = (acceptTime / 60).ToString("D2") + ":" + (acceptTime % 60).ToString("D2");
        }
        else
        {
            acceptTimeText.text = "+" + acceptPt.ToString("N0") + "pt";
        }

        // Once the wait has run out, even by a large offline gap that drives acceptTime negative,
        // the reward becomes claimable and the timer refills to acceptTimeMax.
        if (acceptTime <= 0)
        {
            acceptWait = 0;
            acceptTime = acceptTimeMax;
        }
    }

    public void AcceptMoneyBtn()
    {
        // Ignored during a fade, while isIsland is set, or while MaioWinObj is shown.
        if (blkOutObj.activeInHierarchy || UiManager.uiMg.isIsland || UiManager.uiMg.MaioWinObj.activeInHierarchy)
        {
            return;
        }
        // The reward can be taken only when no wait is running. Taking it starts a new wait and
        // caps the point total at lovePointMax.
        if (acceptWait == 0)
        {
            acceptWait = 1;
            lovePoint += acceptPt;
            if (lovePoint > lovePointMax)
            {
                lovePoint = lovePointMax;
            }
            // The particle count is the reward divided by 500. For example, acceptPt 10000 gives
            // 20 effects.
            StartCoroutine(pointEfInst(acceptPt / 500));

            // The wait state and quit time are written right away, so restarting the app cannot
            // clear the countdown.
            TimeDataSave();
            DataSave();
            SoundManager.sdMg.SEPlay(4, 1, false);
        }
    }

    IEnumerator pointEfInst(long num)
    {
        // Clamps the count to 10 to 100 particles.
        if (num > 100)
        {
            num = 100;
        }
        else if (num < 10)
        {
            num = 10;
        }
        AnimatorController.animCon.SetInt("animation,28");
        yield return new WaitForSeconds(1f);
        SoundManager.sdMg.VoicePlay(2, 1);
        for (int i = 0; i < num; i++)
        {
            GameObject instObj = Instantiate(pointEfObj);
            // Each particle goes under the menu canvas at sibling index 0, so it draws behind the
            // other menu UI. It launches upward with a random sideways speed and is destroyed
            // after 1.4 s.
            instObj.transform.SetParent(canvas_Menu.transform, false);
            instObj.transform.SetSiblingIndex(0);
            instObj.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-3f, 3f), 3f);
            GameObject.Destroy(instObj, 1.4f);
            // Spawning stops as soon as the menu is left, so no particles land on another screen.
            if (sceneID != 10)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
            // After the tenth particle, about one second into the burst, the animator is set back
            // to the state used on menu entry.
            if (i == 9)
            {
                AnimatorController.animCon.SetInt("animation,18");
            }
        }
    }

    //OnApplicationPause(bool pauseStatus)
    public void OnApplicationPause(bool pauseStatus)
    {
        // On the title screen, pause and resume leave the time data untouched.
        if (sceneID == 0)
        {
            return;
        }
        //アプリ起動から経過時間
        if (pauseStatus)
        {
            TimeDataSave();
        }
        else
        {
            DateTimeFormat();
        }
    }

    /// <summary>
    /// 時刻に関するデータを保存
    /// </summary>
    void TimeDataSave()
    {
        PlayerPrefs.SetInt("acceptwait", acceptWait);
        dateTimeAppQuit = System.DateTime.Now.Ticks;
        PlayerPrefs.SetString("datetimeappquit", dateTimeAppQuit.ToString());
        PlayerPrefs.SetInt("accepttime", acceptTime);

        PlayerPrefs.Save();
    }
    /// <summary>
    /// 時刻に関するデータを読み込み
    /// </summary>
    void TimeDataLoad()
    {
        acceptTime = PlayerPrefs.GetInt("accepttime", acceptTimeMax);
        acceptWait = PlayerPrefs.GetInt("acceptwait", 0);
        // Runs the offline catch-up at load, so acceptTime loses the seconds since the last
        // TimeDataSave.
        DateTimeFormat();
    }
    /// <summary>
    /// 各種データを読み込み
    /// </summary>
    public void DataLoad()
    {
        // Level and experience load before NextExpSet, because it derives the level thresholds and
        // the reward from loveLv, and ExpGaugeSet needs those thresholds.
        loveLv = PlayerPrefs.GetInt("loveLv", 1);
        loveExp = PlayerPrefs.GetInt("loveExp", 0);
        lovePoint = PlayerPrefsX.GetLong("lovePoint", lovePoint);
        StockList.stkList.StockLoad();
        charaName = PlayerPrefs.GetString("charaName", charaName);

        NextExpSet();
        LvTextReload();
        ExpGaugeSet(loveExp);
        TimeDataLoad();
    }
    /// <summary>
    /// 各種データを保存
    /// </summary>
    public void DataSave()
    {
        // Saves only level, experience and points. Model data and time data have their own save
        // methods.
        PlayerPrefs.SetInt("loveLv", loveLv);
        PlayerPrefs.SetInt("loveExp", loveExp);
        PlayerPrefsX.SetLong("lovePoint", lovePoint);
        PlayerPrefs.Save();
        Debug.Log("DataSave()");
    }
    /// <summary>
    /// モデル関連のデータを保存
    /// </summary>
    public void ModelDataSave()
    {
        // Slider values are first pulled into the arrays, so the saved colors are the ones shown
        // in the UI.
        DataSync();
        PlayerPrefsX.SetFloatArray("hairColNum", hairColNum);
        PlayerPrefsX.SetFloatArray("bikiniColNum", bikiniColNum);
        PlayerPrefsX.SetFloatArray("eyeColNum", eyeColNum);
        PlayerPrefs.SetInt("swapIndex", swapIndex);
        PlayerPrefs.SetInt("bikiniIndex", bikiniIndex);
        PlayerPrefs.SetInt("hairIndex", hairIndex);
        PlayerPrefsX.SetIntArray("eyeIndex", eyeIndex);
        PlayerPrefsX.SetBoolArray("isAccSet", isAccSetNow);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// モデル関連のデータを読込
    /// </summary>
    public void ModelDataLoad()
    {
        // Each array keeps its current length. Missing colors default to 50 for hair and bikini
        // and 100 for eyes.
        hairColNum = PlayerPrefsX.GetFloatArray("hairColNum", 50, hairColNum.Length);
        bikiniColNum = PlayerPrefsX.GetFloatArray("bikiniColNum", 50f, bikiniColNum.Length);
        eyeColNum = PlayerPrefsX.GetFloatArray("eyeColNum", 100f, eyeColNum.Length);
        swapIndex = PlayerPrefs.GetInt("swapIndex", 0);
        bikiniIndex = PlayerPrefs.GetInt("bikiniIndex", 0);
        hairIndex = PlayerPrefs.GetInt("hairIndex", 0);
        eyeIndex = PlayerPrefsX.GetIntArray("eyeIndex", 0, eyeIndex.Length);
        isAccSet = PlayerPrefsX.GetBoolArray("isAccSet", false, accTotalNum);
        // Pads a saved accessory list that is shorter than accTotalNum, with the new entries off.
        // For example, 5 saved flags with accTotalNum 7 leaves indices 5 and 6 false.
        if (isAccSet.Length < accTotalNum)
        {
            bool[] isAccSetRe = new bool[accTotalNum];
            for(int i = 0; i < isAccSet.Length; i++)
            {
                isAccSetRe[i] = isAccSet[i];
            }
            isAccSet = isAccSetRe;
        }
        for (int i = 0; i < isAccSet.Length; i++)
        {
            isAccSetNow[i] = isAccSet[i];
        }

  
        // Saved values are pushed into the sliders and applied to the renderers, and then the
        // saved character is swapped in.
        BikiniColDataSet();
        HairColDataSet();
        EyeColDataSet();
        AccDataSet();
        Swapper.swapper.SwapAct(swapIndex);
    }
    /// <summary>
    /// 保存データとUIでイジれる物を同期
    /// </summary>
    public void DataSync()
    {
        // Reads three slider values each for bikini, hair and eye color, plus the current Swapper
        // index.
        for (int i = 0; i < 3; i++)
        {
            bikiniColNum[i] = UiManager.uiMg.bikiniColorSlider[i].value;
            hairColNum[i] = UiManager.uiMg.hairColorSlider[i].value;
            eyeColNum[i] = UiManager.uiMg.eyeColorSlider[i].value;
        }
        swapIndex = Swapper.swapper.index;
    }
    public void BikiniColDataSet()
    {
        for (int i = 0; i < 3; i++)
        {
            UiManager.uiMg.bikiniColorSlider[i].value = bikiniColNum[i];
            UiManager.uiMg.BikiniTypeColorSet(i);
        }
    }
    public void HairColDataSet()
    {
        for (int i = 0; i < 3; i++)
        {
            UiManager.uiMg.hairColorSlider[i].value = hairColNum[i];
            UiManager.uiMg.HairTypeColorSet(i);
        }
    }
    public void EyeColDataSet()
    {
        for (int i = 0; i < 3; i++)
        {
            UiManager.uiMg.eyeColorSlider[i].value = eyeColNum[i];
            UiManager.uiMg.EyeColorSet(i);
        }
    }
    /// <summary>
    /// アクセサリのデータセット
    /// </summary>
    public void AccDataSet()
    {
        // For each accessory index, shows or hides that accessory on every character.
        for (int i = 0; i < mg.isAccSet.Length; i++)
        {
            AccObjSet(UiManager.uiMg.acc_Obj, mg.isAccSet[i], i);
        }
    }

    public void AccObjSet(GameObject[,] obj, bool isSet, int num)
    {
        // Loops over the rows (characters) of the array, skipping slots where Start found no
        // object of that name.
        for (int i = 0; i < obj.GetLength(0); i++)
        {
            if (UiManager.uiMg.acc_Obj[i, num] != null)
            {
                UiManager.uiMg.acc_Obj[i, num].SetActive(isSet);
            }
        }
    }

    public void SceneChange(int sceneNum)
    {
        // Releases assets no longer referenced, then records the previous and new scene IDs. An ID
        // without a case below only updates those IDs.
        Resources.UnloadUnusedAssets();
        sceneIdBefore = sceneID;
        sceneID = sceneNum;
        switch (sceneNum)
        {
            //タイトル
            case 0:
                canvas_Title.SetActive(true);
                canvas_Menu.SetActive(false);
                canvas_Game.SetActive(false);
                canvas_Load.SetActive(false);
                charaObj.SetActive(false);
                for (int i = 0; i < areaObj.Length; i++)
                {
                    areaObj[i].SetActive(false);
                }
                NotifyPlugin.notify.NotifyInit();
                break;

            //メニュー
            case 10:
                inputField.enabled = true;
                nameTxt.text = charaName;
                nameTxt_H.text = nameTxt.text;

                AdManager.adMg.RequestBanner();

                //クロウド無効
                UiManager.uiMg.isIsland = false;
                //プレーン有効
                UiManager.uiMg.planeMr.enabled = true;
                canvas_Title.SetActive(false);
                canvas_Menu.SetActive(true);
                canvas_Game.SetActive(false);
                canvas_Load.SetActive(false);
                charaObj.SetActive(true);
                // Sets up the menu screen: the area object stays hidden, sliders and camera are
                // reset, move and time toggles are switched off, and the camera targets return to
                // their defaults. Saved model data is then reapplied.
                areaObj[areaIndex].SetActive(false);
                lvIconSetObj[0].SetActive(true);
                UiManager.uiMg.SliderObjFalse();
                UiManager.uiMg.CameraReset();
                for (int i = 0; i < UiManager.uiMg.moveToggle.Length; i++)
                {
                    UiManager.uiMg.moveToggle[i].isOn = false;
                    UiManager.uiMg.timeToggle[i].isOn = false;
                }
                MouseMove.mouseMove.x = MouseMove.mouseMove.defCamX;
                MouseMove.mouseMove.y = MouseMove.mouseMove.defCamY;
                ModelDataLoad();
                AnimatorController.animCon.SetInt("animation,18");
                // Coming from the title starts BGM 1. Coming from any other scene destroys
                // leftover objects tagged "seObj".
                if (sceneIdBefore != 0)
                {
                    ObjectDestroy("seObj");
                }
                if(sceneIdBefore == 0)
                {
                    SoundManager.sdMg.BGMStopToPlay(1);
                }
                sceneIdBefore = sceneID;
                break;

            //メインゲーム
            case 20:
                lvIconSetObj[0].SetActive(true);
                inputField.enabled = false;
                nameTxt.text = charaName;
                nameTxt_H.text = nameTxt.text;
                UiManager.uiMg.planeMr.enabled = false;
                canvas_Title.SetActive(false);
                canvas_Menu.SetActive(false);
                canvas_Game.SetActive(true);
                canvas_Load.SetActive(false);
                charaObj.SetActive(true);
                // The play screen shows the area chosen by areaIndex and allows all four
                // orientations before UiManager sets its orientation state.
                areaObj[areaIndex].SetActive(true);
                AnimatorController.animCon.SetInt("animation,18");
                UiManager.uiMg.CameraReset();
                Screen.autorotateToPortrait = true;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortraitUpsideDown = true;
                UiManager.uiMg.OrientationInit();
                break;

            //ロード
            case 50:
                inputField.enabled = false;
                // A landscape screen is first forced to a portrait orientation, then auto-rotation
                // resumes with landscape turned off, so the load screen stays portrait.
                switch (Screen.orientation)
                {
                    case ScreenOrientation.LandscapeLeft:
                        Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                        break;
                    case ScreenOrientation.LandscapeRight:
                        Screen.orientation = ScreenOrientation.Portrait;
                        break;
                }
                Screen.orientation = ScreenOrientation.AutoRotation;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortraitUpsideDown = true;
                canvas_Title.SetActive(false);
                canvas_Menu.SetActive(false);
                canvas_Game.SetActive(false);
                canvas_Load.SetActive(true);
                charaObj.SetActive(false);
                areaObj[areaIndex].SetActive(false);

                SoundManager.sdMg.SEPlay(4, 1, false);

                break;
            default:
                break;
        }
    }

    public void LoadGaugeStart(int nextScene)
    {
        saveTimer = 0f;
        // Speed is reset to 1 and the time sliders are set to 100 before loading, because
        // LoadCount advances on scaled time.
        Time.timeScale = 1;
        for (int i = 0; i < UiManager.uiMg.timeScaleSlider.Length; i++)
        {
            UiManager.uiMg.timeScaleSlider[i].value = 100;
        }
        for (int i = 0; i < lvIconSetObj.Length; i++)
        {
            lvIconSetObj[i].SetActive(false);
        }
        AdManager.adMg.RequestRectangle();
        AdManager.adMg.AdLoadHide_Banner(AdManager.adMg.bannerView);
        SceneChange(50);
        // Shows the load screen first. The coroutine then fills the gauge and moves on to
        // nextScene.
        StartCoroutine(LoadCount(nextScene));
    }

    IEnumerator LoadCount(int nextScene)
    {
        float ct = 0;
        var gaugeImg = loadGaugeObj.GetComponent<Image>();
        gaugeImg.fillAmount = 0;
        while (ct < loadTime)
        {
            // The gauge fills from 0 to 1 over loadTime seconds of scaled time, updated about once
            // a frame.
            ct += Time.deltaTime;
            gaugeImg.fillAmount = ct / loadTime;
            yield return new WaitForSeconds(0);
        }
        // Entering play requests the banner again. Either way the load-screen rectangle ad is
        // removed, and returning to the menu saves first.
        if (nextScene == 20)
        {
            AdManager.adMg.RequestBanner();
        }
        AdManager.adMg.AdDestroyLoadHide_Rectangle(AdManager.adMg.rectangleView);
        if (nextScene == 10)
        {
            DataSave();
        }
        SceneChange(nextScene);

    }

    /// <summary>
    /// フェードを開始
    /// </summary>
    public void FadeStart(int nextScId)
    {
        // A fade already in progress blocks a new one. The same check guards the other buttons.
        if (mg.blkOutObj.activeInHierarchy)
        {
            return;
        }
        SoundManager.sdMg.SEPlay(4, 1, false);
        // The fade runs on scaled time, so speed is reset first, as LoadGaugeStart does; time
        // stopped on the play screen would otherwise hold the screen black.
        Time.timeScale = 1;
        blkOutObj.SetActive(true);
        StartCoroutine(FadeAct(nextScId));
    }
    IEnumerator FadeAct(int nextScId)
    {
        // Alpha rises by 0.1 every 0.05 s, about half a second to full black. The scene switches
        // while the screen is covered, then the fade reverses at the same rate.
        var blkOutImg = blkOutObj.GetComponent<Image>();
        float aNum = 0;
        while(aNum < 1)
        {
            aNum += 0.1f;
            blkOutImg.color = new Color(0, 0, 0, aNum);
            yield return new WaitForSeconds(0.05f);
        }

        SceneChange(nextScId);

        while(aNum > 0)
        {
            aNum -= 0.1f;
            blkOutImg.color = new Color(0, 0, 0, aNum);
            yield return new WaitForSeconds(0.05f);
        }
        // Alpha is set to exactly 0 and the cover is deactivated. Deactivation also lifts the
        // block that activeInHierarchy places on buttons.
        blkOutImg.color = new Color(0, 0, 0, 0);
        blkOutObj.SetActive(false);
    }

    /// <summary>
    /// なでスタート
    /// </summary>
    public void NadeStart()
    {
        // A second call during a stroke does not restart the timer. The stroke simply continues
        // until Update clears it.
        if (isNade)
        {
            return;
        }
        isNade = true;
    }

    /// <summary>
    /// スタートボタン
    /// </summary>
    public void TitleBtn()
    {
        if (mg.blkOutObj.activeInHierarchy)
        {
            return;
        }
        // A stored flag separates a first launch from later ones. Later launches fade to the menu.
        // The first launch loads model data and goes through the load screen straight into play,
        // then sets the flag.
        isStart = PlayerPrefsX.GetBool("isStart", false);
        SoundManager.sdMg.VoicePlay(1, 1f);
        if (isStart == true)
        {
            FadeStart(10);
        }
        else
        {
            ModelDataLoad();
            SoundManager.sdMg.BGMStopToPlay(1);
            LoadGaugeStart(20);
            isStart = true;
            PlayerPrefsX.SetBool("isStart", isStart);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// 開発元バナー
    /// </summary>
    public void GraphiteBannerBtn()
    {
        if (mg.blkOutObj.activeInHierarchy || UiManager.uiMg.isIsland || UiManager.uiMg.MaioWinObj.activeInHierarchy)
        {
            return;
        }
        string url = graphiteGoogleURL;
        Application.OpenURL(url);
    }

    /// <summary>
    /// ツイートボタン 
    /// </summary>
    public void TweetBtn()
    {
        StartCoroutine(ScreenShootShare());
    }

    IEnumerator ScreenShootShare()
    {
        // The game UI, front canvas and banner are hidden for the capture and restored after the
        // frame ends, then the post is sent with the saved image path.
        canvas_Game.SetActive(false);
        canvas_Front.SetActive(false);
        AdManager.adMg.AdHide(AdManager.adMg.bannerView);
        Application.CaptureScreenshot("screenShot.png");
        yield return new WaitForEndOfFrame();
        canvas_Game.SetActive(true);
        canvas_Front.SetActive(true);
        AdManager.adMg.AdShow(AdManager.adMg.bannerView);
        string text = "3D娘、DX時代へ。\n#3D少女\n";
        string url = "Android版:https://play.google.com/store/apps/details?id=com.example.game";
        string texture_url = Application.persistentDataPath + "/screenShot.png";
        // Posting is tried only on Android and iOS players.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SocialConnector.PostMessage(SocialConnector.ServiceType.Twitter, text, url, texture_url);
        }
    }

    /// <summary>
    /// 指定タグの名前がついたオブジェクトを探して削除
    /// </summary>
    public void ObjectDestroy(string objTag)
    {
        // Destroys every object carrying the given tag.
        GameObject[] tagObjects = GameObject.FindGameObjectsWithTag(objTag);
        if (tagObjects != null)
        {
            foreach (GameObject obj in tagObjects)
            {
                Destroy(obj);
            }
        }
    }

    /// <summary>
    /// Tap波紋を発生させる為の関数
    /// </summary>
    public void TapRippleInst(GameObject efObj)
    {
        Vector2 pos = Object_ScreenPosGet(Input.mousePosition);

        // Passing false to SetParent makes the canvas-space position from Object_ScreenPosGet a
        // local position under canvas_Front. When orientationNum is 1, the ripple is drawn at half
        // scale. Each ripple lives one second.
        GameObject instRipple = Instantiate(efObj, pos, tapRippleObj.transform.rotation);
        instRipple.transform.SetParent(canvas_Front.transform, false);
        if (UiManager.uiMg.orientationNum == 1) //縦画面
        {
            instRipple.transform.localScale = new Vector2(instRipple.transform.localScale.x / 2, instRipple.transform.localScale.y / 2);
        }
        Destroy(instRipple, 1);
    }

    /// <summary>
    /// スクリーンの座標からcanvas座標を取得
    /// </summary>
    public Vector2 Object_ScreenPosGet(Vector3 mousePos)
    {
        Vector3 mousePosVec = Camera.main.ScreenToWorldPoint(mousePos + Camera.main.transform.forward * 10);
        Vector3 mousePosViewVec = Camera.main.WorldToViewportPoint(mousePosVec);
        // Maps the viewport position (0 to 1) onto the size of rt, centred on zero. For example,
        // with size 1080×1920, viewport (0.5, 0.5) gives (0, 0) and (1, 1) gives (540, 960).
        return new Vector2((mousePosViewVec.x * rt.sizeDelta.x) - (rt.sizeDelta.x * 0.5f), (mousePosViewVec.y * rt.sizeDelta.y) - (rt.sizeDelta.y * 0.5f));
    }

    /// <summary>
    /// 好感度増加のdef
    /// </summary>
    public void AddExpStart(int addNum)
    {
        // A call made while a gain is still animating is dropped, not queued.
        if (isExpUp)
        {
            return;
        }
        loveLvTemp = loveLv;
        expTemp = loveExp; //テンチ操作前に代入
        // Caps the gain at loveExpMax, and allows no gain at loveLvMax or above. For example,
        // loveExp 990, max 1000 and addNum 50 gives a gain of 10. A gain of 0 does not start the
        // animation.
        if (loveExp + addNum > loveExpMax)
        {
            addNum = loveExpMax - loveExp;
        }
        if (loveLv >= loveLvMax)
        {
            addNum = 0;
        }
        addExp = addNum;
        if (addExp > 0)
        {
            isExpUp = true;
        }
    }
    /// <summary>
    /// ラブレベルテキスト表示更新
    /// </summary>
    public void LvTextReload()
    {
        for (int i = 0; i < lvNumTxt.Length; i++)
        {
            lvNumTxt[i].text = loveLv.ToString();
        }
    }
    /// <summary>
    /// 次のレベルアップまでの必要経験値を計算
    /// </summary>
    void NextExpSet()
    {
        //レベルアップまでの必要経験値を計算
        float lvF = loveLv;
        float lvBefore = loveLv - 1;
        float lvCondition = 1.5f;
        // Level L needs 100·L + ⌊1.5·L²⌋ total experience. nextLvExpBefore applies the same
        // formula to L − 1 and is the gauge's zero point. For example, at level 10 the thresholds
        // are 1150 and 1021.
        nextLvExp = (100 * loveLv) + (int)(lvF * lvF * lvCondition);
        nextLvExpBefore = (100 * (loveLv - 1)) + (int)(lvBefore * lvBefore * lvCondition);

        //獲得ポイント計算
        acceptPt = (long)(9999f + (lvF * lvF * 0.1f) + loveLv);
        int getPtNum = (loveLv - 1) * 100;
        int getPtNumMax = 10000;
        if (getPtNum > getPtNumMax)
        {
            getPtNum = getPtNumMax;
        }
        acceptPt = acceptPt + getPtNum;
    }

    /// <summary>
    /// 経験値ゲージをセットする
    /// </summary>
    void ExpGaugeSet(int expNum)
    {
        // The fill is the progress between the previous and next thresholds. For example, at level
        // 10 with 1085 experience: (1085 − 1021) / (1150 − 1021) = 64 / 129 ≈ 0.50.
        float ef = (float)(expNum - nextLvExpBefore) / (nextLvExp - nextLvExpBefore);
        for (int i = 0; i < expGaugeImg.Length; i++)
        {
            expGaugeImg[i].fillAmount = ef;
        }
    }

    /// <summary>
    /// レベルアップ
    /// </summary>
    void LvUpAct()
    {
        loveLv++;
        // The thresholds and reward are recomputed before the new level is saved, so the gauge and
        // the reward match the new level.
        NextExpSet();
        LvTextReload();
        mg.DataSave();
        StartCoroutine(LvUpTxtAct());
        SoundManager.sdMg.SEPlay(4, 1, false);
        SoundManager.sdMg.VoicePlay(13, 1f);
    }

    IEnumerator LvUpTxtAct()
    {
        float tweenTime = 1.5f;
        // The level-up text stretches vertically to 0.5 with an elastic ease over 1.5 s, then
        // shrinks back to 0 in half that time.
        iTween.ScaleTo(lvUpTxtObj, iTween.Hash("Y", 0.5f, "time", tweenTime, "easetype", iTween.EaseType.easeOutElastic));
        yield return new WaitForSeconds(tweenTime);
        iTween.ScaleTo(lvUpTxtObj, iTween.Hash("Y", 0, "time", tweenTime * 0.5f, "easetype", iTween.EaseType.easeOutQuart));
    }

    public void InputName()
    {
        // Shows the entered name on both labels, clears the field, and stores the name under the
        // key that DataLoad reads.
        charaName = inputField.text;
        nameTxt.text = charaName;
        nameTxt_H.text = nameTxt.text;
        inputField.text = string.Empty;
        PlayerPrefs.SetString("charaName", charaName);
    }
    public void HelpPlateOpenBtn()
    {
        helpBoardObj.SetActive(true);
        lvIconSetObj[0].SetActive(false);
        for (int i = 0; i < helpPlateObj.Length; i++)
        {
            helpPlateObj[i].SetActive(true);
        }
    }
    public void HelpPlateCloseBtn(int num)
    {
        // Each close hides one plate. Closing plate 2 also hides the board and brings back the
        // level icon that opening had hidden.
        helpPlateObj[num].SetActive(false);
        if (num == 2)
        {
            helpBoardObj.SetActive(false);
            lvIconSetObj[0].SetActive(true);
        }
    }
}
