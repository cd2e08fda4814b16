/*
 * Runs the dress-up screen's controls. It swaps portrait and landscape control sets as the device
 * turns, turns a two-finger pinch into camera zoom and a one-finger drag into camera movement, and
 * handles the buttons that step through costume, bikini, eye, hair and accessory choices. Each
 * choice writes an index on Manager.mg, reloads or recolours materials, then calls StockCheckToSet
 * to show the lock window for an unowned item. ToIslandBtn checks network, ad readiness, stock and
 * changes against PlayerPrefs before it loads scene 20 or offers an ad. Most handlers return early
 * while the blackout or ad window is up, or once isIsland is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UiManager : MonoBehaviour
{
    /// <summary>
    /// camModeNum indexes camModeBtnObj and picks the case in CameraModeAct. orientationNum is 0
    /// for portrait and 1 for landscape, and handlers compare their num argument against it.
    /// selCateNum keeps the last category given to ArrowBtnSet, so tapping the same category again
    /// toggles the arrows.
    /// </summary>
    public int camModeNum, orientationNum, selCateNum;
    /// <summary>
    /// Assigned in Awake, so other components can reach this instance from their own Start.
    /// </summary>
    public static UiManager uiMg;
    Animator anim;
    public MouseMove move;
    public Camera cam;
    public MeshRenderer planeMr;
    /// <summary>
    /// isCamMove enables the drag-move code in Update and LateUpdate. isSlide is true only between
    /// AreaPointDown and AreaPointUp. isIsland blocks the edit handlers after the ad finishes.
    /// isChange and isStock hold the results of ToIslandBtn's checks.
    /// </summary>
    public bool isCamMove, isSlide, isIsland, isChange, isStock;

    public GameObject vScrollObj, vBtnObj, hScrollObj, hBtnObj, mainCamObj, camSlideAreaObj;
    public GameObject[] camModeBtnObj, camModeBtnObj_H, hairObj, hair_bObj, sliderObj, scrollBar_vObj, scrollBar_hObj;
    public GameObject MaioWinObj, maioDebugObj;
    public GameObject[] txtObj;
    /// <summary>
    /// The first index is the costume (Manager.mg.swapIndex) and the second is the item. A null
    /// slot in acc_Obj means that costume has no such accessory, and callers skip it.
    /// </summary>
    public GameObject[,] acc_Obj,hairType_Obj;

    public GameObject goToBtnObj, messWinObj, reChkWin;
    public Text messWinTxt;

    /// <summary>
    /// hairTypeRen is indexed [costume, hair index]. bikiniTypeRen is indexed [costume, 0..1] and
    /// may hold nulls. eyeRen and catMimiRen are indexed by costume only.
    /// </summary>
    public Renderer[,] hairTypeRen;
    public Renderer[] bikiniRen, hairRen, eyeRen,catMimiRen;
    public Renderer[,] bikiniTypeRen;
    public Material[,] eyeMat;

    /// <summary>
    /// In the three colour arrays, index 0, 1 and 2 drive the red, green and blue channels. Every
    /// timeScaleSlider entry mirrors the same value through TimeScaleSet and StopBtn.
    /// </summary>
    public Slider[] bikiniColorSlider, hairColorSlider, eyeColorSlider, timeScaleSlider;
    public ScrollRect[] scrollRect;
    public Toggle[] moveToggle, timeToggle;
    public Button[] arrowBtn;

    /// <summary>
    /// backDist is the finger spacing from the last pinch frame. distNum is the field-of-view step
    /// for the current frame and is reset to 0 after use.
    /// </summary>
    float backDist, scaleNum, distNum;
    /// <summary>
    /// moveYpos is rewritten by every drag frame in LateUpdate. defYpos keeps the value it had at
    /// Start.
    /// </summary>
    public float moveYpos, moveXpos, defYpos, moveDistMax;
    /// <summary>
    /// Both tap points are viewport coordinates from 0 to 1, so slideDistance is a fraction of the
    /// screen, not pixels.
    /// </summary>
    Vector2 tapPoint, tapNowPoint, slideDistance;
    /// <summary>
    /// The last orientation the layout was built for. Update compares against it so the UI is
    /// rebuilt only when the orientation actually changes.
    /// </summary>
    DeviceOrientation PrevOrientation;
    float v = 1;

    void Awake()
    {
        uiMg = this;
    }
    void Start()
    {
        OrientationInit();
        anim = mainCamObj.GetComponent<Animator>();
        move = mainCamObj.GetComponent<MouseMove>();
        cam = mainCamObj.GetComponent<Camera>();
        // Captures moveYpos before any drag has changed it.
        defYpos = moveYpos;
    }

    public void OrientationInit()
    {
        // getOrientation never returns Unknown, so the first layout is always either portrait or
        // landscape.
        PrevOrientation = getOrientation();
        OrientationUiSet(PrevOrientation);
    }
    /// <summary>
    /// Face-up and face-down orientations match neither branch, so the current layout and
    /// orientationNum stay as they were.
    /// </summary>
    void OrientationUiSet(DeviceOrientation or)
    {
        if (or == DeviceOrientation.Portrait || or == DeviceOrientation.PortraitUpsideDown)
        {
            orientationNum = 0;

            vScrollObj.SetActive(true);
            vBtnObj.SetActive(true);
            hScrollObj.SetActive(false);
            hBtnObj.SetActive(false);

            // Level icon sets are toggled only when sceneID is above 0. Entry 0 is the portrait
            // set and entry 1 the landscape set.
            if (Manager.mg.sceneID > 0)
            {
                Manager.mg.lvIconSetObj[0].SetActive(true);
                Manager.mg.lvIconSetObj[1].SetActive(false);
            }
        }
        else if (or == DeviceOrientation.LandscapeLeft || or == DeviceOrientation.LandscapeRight)
        {
            orientationNum = 1;

            vScrollObj.SetActive(false);
            vBtnObj.SetActive(false);
            hScrollObj.SetActive(true);
            hBtnObj.SetActive(true);

            if (Manager.mg.sceneID > 0)
            {
                Manager.mg.lvIconSetObj[0].SetActive(false);
                Manager.mg.lvIconSetObj[1].SetActive(true);
            }
        }
    }

    void Update()
    {
        // The layout follows the device live only in scene 20. Other scenes keep whatever
        // OrientationInit set.
        if (Manager.mg.sceneID == 20)
        {
            DeviceOrientation or = getOrientation();
            if (PrevOrientation != or)
            {
                OrientationUiSet(or);
                PrevOrientation = or;
            }
        }

        // Only the first two touches are read. The one-finger drag code below requires fewer than
        // two touches, so a pinch and a drag never run in the same frame.
        if (Input.touchCount >= 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // The reference distance is taken again whenever the second finger touches down or
            // lifts, so a new pinch does not jump from an old distance, and after each move, so a
            // frame applies only its own change.
            if (touchOne.phase == TouchPhase.Began || touchOne.phase == TouchPhase.Ended)
            {
                backDist = Vector2.Distance(touchZero.position, touchOne.position);
            }
            else if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
            {
                float nowDist = Vector2.Distance(touchZero.position, touchOne.position);

                // Spreading the fingers lowers the field of view, which zooms in. For example, a
                // spacing that grows from 400 to 450 pixels gives (400 - 450) / 500 = -0.1
                // degrees. The ±7 clamp limits a single frame's step.
                distNum += (backDist - nowDist) / 500f;
                backDist = nowDist;

                float distMax = 7;
                if (distNum > distMax) distNum = distMax;
                else if (distNum < -distMax) distNum = -distMax;

                if (distNum != 0)
                {
                    float num = cam.fieldOfView + distNum;

                    // The field of view always stays between 3 and 17 degrees, whatever the
                    // gesture.
                    if (num < 3) num = 3;
                    else if (num > 17) num = 17;

                    cam.fieldOfView = num;
                }
                distNum = 0;
            }
        }

        if (isCamMove)
        {
            if (Input.touchCount < 2)
            {
                if (isSlide)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // The press point is recorded once per press, and slideDistance is
                        // measured from it until LateUpdate moves it forward.
                        tapPoint = Camera.main.ScreenToViewportPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                    }
                    if (Input.GetMouseButton(0))
                    {
                        tapNowPoint = Camera.main.ScreenToViewportPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));

                        slideDistance = tapNowPoint - tapPoint;
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        // Clears the offset on release so no leftover movement remains between
                        // presses.
                        slideDistance = new Vector2(0, 0);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Runs after Update has computed slideDistance for this frame.
    /// </summary>
    void LateUpdate()
    {
        if (isCamMove)
        {
            if (Input.touchCount < 2)
            {
                if (isSlide)
                {
                    if (Input.GetMouseButton(0))
                    {
                        // Moving the reference to the current pointer position makes the next
                        // frame's slideDistance only the movement since this frame. The camera
                        // therefore moves step by step instead of by the whole drag each frame.
                        tapPoint = Camera.main.ScreenToViewportPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                        // The same viewport offsets, read as degrees, build a rotation that is
                        // applied to the shifted position around the world origin. A horizontal
                        // drag moves the camera opposite to the finger.
                        Quaternion rotation = Quaternion.Euler(slideDistance.y, slideDistance.x, 0);
                        moveYpos = mainCamObj.transform.position.y + slideDistance.y;
                        mainCamObj.transform.position = rotation * new Vector3(mainCamObj.transform.position.x - slideDistance.x, moveYpos, mainCamObj.transform.position.z);
                    }
                }
            }
        }
    }

    // --- 移動制御 ---
    public void AreaPointDown()
    {
        // Marks the pointer as held on the slide area. Drag movement applies only while this is
        // set.
        isSlide = true;
    }
    public void AreaPointUp()
    {
        isSlide = false;
    }

    /// <summary>
    /// Toggles the destination buttons, with the same blackout, isIsland and ad-window guard as the
    /// edit handlers.
    /// </summary>
    public void GoToBtnSet()
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        goToBtnObj.SetActive(!goToBtnObj.activeSelf);
    }
    /// <summary>
    /// Stores the chosen destination area, then runs the full ToIslandBtn check.
    /// </summary>
    public void GoToBtn(int num)
    {
        Manager.mg.areaIndex = num;
        ToIslandBtn();
    }
    public void ToIslandBtn()
    {
        // A blocked call returns silently, with no sound and no message.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        SliderObjFalse();

        // Network and ad readiness are checked before any stock check, so those errors appear
        // before any lock window.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NetWorkErrorMess();
            return;
        }
        else if (!MaioInitializer.maioMg.isMaioInit)
        {
            MaioErrorMess();
            return;
        }

        SoundManager.sdMg.SEPlay(1, 1f, false);

        Swapper.swapper.arrowObj.SetActive(false);
        SliderObjFalse();

        // Reset on every call. It becomes true only when one of the comparisons below finds a
        // difference.
        isChange = false;

        // ･ストックをひとつひとつ流れでチェックする
        isStock = true;

        // コスチュームの在庫チェック
        isStock = StockList.stkList.StockCheck(
            isStock, StockList.stkList.stockList_Body, Manager.mg.swapIndex);
        // The first unowned item stops the check and opens the lock window through
        // StockCheckToSet. Its category number (1 body, 2 bikini, 3 eye, 4 hair, 5 accessory)
        // selects the block of rows to read from the item sheet.
        if (!isStock)
        {
            StockCheckToSet(1, Manager.mg.swapIndex, StockList.stkList.stockList_Body);
            return;
        }
        //ビキニの在庫チェック
        isStock = StockList.stkList.StockCheck(
            isStock, StockList.stkList.stockList_Bikini, Manager.mg.bikiniIndex);
        if (!isStock)
        {
            StockCheckToSet(2, Manager.mg.bikiniIndex, StockList.stkList.stockList_Bikini);
            return;
        }
        // 瞳の在庫チェック
        for (int i = 0; i < Manager.mg.eyeIndex.Length; i++)
        {
            isStock = StockList.stkList.StockCheck(
                isStock, StockList.stkList.stockList_Eye, Manager.mg.eyeIndex[i]);

            if (!isStock)
            {
                StockCheckToSet(3, Manager.mg.eyeIndex[i], StockList.stkList.stockList_Eye);
                return;
            }
        }
        // 髪型の在庫チェック
        isStock = StockList.stkList.StockCheck(
            isStock, StockList.stkList.stockList_Hair, Manager.mg.hairIndex);
        if (!isStock)
        {
            StockCheckToSet(4, Manager.mg.hairIndex, StockList.stkList.stockList_Hair);
            return;
        }
        // アクセサリーの在庫チェック
        for (int i = 0; i < Manager.mg.isAccSet.Length; i++)
        {
            if (Manager.mg.isAccSetNow[i]) // アクセをつけてる「時のみ」在庫チェック
            {
                isStock = StockList.stkList.StockCheck(
                    isStock, StockList.stkList.stockList_Acc, i);
                if (!isStock)
                {
                    StockCheckToSet(5, i, StockList.stkList.stockList_Acc);
                    return;
                }
            }
        }
        // --- ここまで問題無ければ在庫がある状態 ---
        if (isStock)
        {
            // 現在選んでる水着と保存してる水着が同じ種類ならisChange = false
            int saveIndex = PlayerPrefs.GetInt("swapIndex", 0);

            // The look counts as changed if the saved costume index differs from Swapper's index.
            // Otherwise colours, accessories, then the bikini, hair and eye indices are compared
            // in turn.
            if (saveIndex != Swapper.swapper.index)
            {
                isChange = true;
            }

            // 髪色が同じならisChange = false
            if (!isChange)
            {
                // The loop runs over hairColNum's length but also indexes the bikini and eye
                // colour arrays and sliders, so those must be at least as long.
                for (int i = 0; i < Manager.mg.hairColNum.Length; i++)
                {
                    if (Manager.mg.hairColNum[i] != hairColorSlider[i].value) isChange = true;
                    if (Manager.mg.bikiniColNum[i] != bikiniColorSlider[i].value) isChange = true;
                    if (Manager.mg.eyeColNum[i] != eyeColorSlider[i].value) isChange = true;

                    if (isChange) break;
                }
            }
            // アクセサリーONかOFFか

            if (!isChange)
            {
                for (int i = 0; i < Manager.mg.isAccSet.Length; i++)
                {
                    if (Manager.mg.isAccSet[i] != Manager.mg.isAccSetNow[i]) isChange = true;

                    if (isChange) break;
                }
            }

            // ビキニかボディか
            if (!isChange)
            {
                // The stored indices are compared against Manager.mg. Any mismatch marks the look
                // as changed.
                int s_bikiniIndex = PlayerPrefs.GetInt("bikiniIndex", 0);
                int s_hairIndex = PlayerPrefs.GetInt("hairIndex", 0);
                int[] s_eyeIndex = PlayerPrefsX.GetIntArray("eyeIndex", 0, 2);

                if (s_bikiniIndex != Manager.mg.bikiniIndex) isChange = true;
                else if (s_hairIndex != Manager.mg.hairIndex) isChange = true;

                else
                {
                    for (int i = 0; i < s_eyeIndex.Length; i++)
                    {
                        if (s_eyeIndex[i] != Manager.mg.eyeIndex[i]) isChange = true;

                        if (isChange) break;
                    }
                }
            }
        }

        // Reached only when every selected item is owned.
        TextObjFalse();
        goToBtnObj.SetActive(false);

        // An unchanged look goes straight to scene 20 through the load gauge. A changed look must
        // go through the ad window first.
        if (!isChange)
        {
            Manager.mg.LoadGaugeStart(20);
        }
        else
        {
            if (MaioInitializer.maioMg.isMaioInit)
            {
                // Reachability is checked again just before the ad window opens.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    NetWorkErrorMess();
                    return;
                }
                MaioWindowOpen();
            }
            else
            {
                MaioErrorMess();
            }
        }
    }

    /// <summary>
    /// Shows the message window with a fixed offline text. The window stays open until
    /// MessWindowClose runs.
    /// </summary>
    public void NetWorkErrorMess()
    {
        messWinObj.SetActive(true);
        messWinTxt.text = "端末がオフラインです。\n通信状態を確認してください。";
    }

    public void MaioErrorMess()
    {
        messWinObj.SetActive(true);
        messWinTxt.text = "広告の準備が出来ませんでした。\n通信状態を確認してから、\nもう一度お試しください。";

        // After showing the message, it also starts the ad SDK's initialization again, so a later
        // tap can find it ready.
        MaioInitializer.maioMg.MaioInit();
    }

    public void MessWindowClose()
    {
        messWinObj.SetActive(false);
    }

    // --- 動画 ---
    public void MaioWindowOpen()
    {
        // Opens the ad offer and plays its animation and voice. MaioWindowClose (declined) or
        // MaioPlayEnd (finished) closes it.
        MaioWinObj.SetActive(true);

        AnimatorController.animCon.SetInt("animation,19");

        SoundManager.sdMg.VoicePlay(12, 1f);
    }
    /// <summary>
    /// Declining shows text 1 for five seconds and does not change scene.
    /// </summary>
    public void MaioWindowClose()
    {
        MaioWinObj.SetActive(false);

        StartCoroutine(TextObjPlay(1, false));

        AnimatorController.animCon.SetInt("animation,29");

        SoundManager.sdMg.VoicePlay(9, 1f);
    }
    /// <summary>
    /// Saves the current model, so a later ToIslandBtn comparison sees it as unchanged. It sets
    /// isIsland to block further edits, and shows text 0 before moving to scene 20.
    /// </summary>
    public void MaioPlayEnd()
    {
        Manager.mg.ModelDataSave();

        isIsland = true;

        SliderObjFalse();

        MaioWinObj.SetActive(false);

        StartCoroutine(TextObjPlay(0, true));

        AnimatorController.animCon.SetInt("animation,10");

        SoundManager.sdMg.SEPlay(4, 1f, false);
        SoundManager.sdMg.VoicePlay(3, 1f);
    }
    /// <summary>
    /// Hides every text, shows the one at num, waits, then optionally changes scene before hiding
    /// it again.
    /// </summary>
    IEnumerator TextObjPlay(int num, bool isGo)
    {
        TextObjFalse();

        txtObj[num].SetActive(true);

        // WaitForSeconds counts scaled time, so while StopBtn holds Time.timeScale at 0 the text
        // stays up and no scene change happens.
        yield return new WaitForSeconds(5f);

        if (isGo)
        {
            Manager.mg.SceneChange(20);
        }

        txtObj[num].SetActive(false);
    }

    public void TextObjFalse()
    {
        for (int i = 0; i < txtObj.Length; i++)
        {
            txtObj[i].SetActive(false);
        }
    }
    public void SliderObjFalse()
    {
        for (int i = 0; i < sliderObj.Length; i++)
        {
            sliderObj[i].SetActive(false);
        }
    }

    // --- カメラ関連 ---
    public void MoveBtn(int num)
    {
        // Acts only when num equals orientationNum and the scene is 20. A call carrying the other
        // layout's number does nothing.
        if (num != orientationNum || Manager.mg.sceneID != 20) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        // Switches between MouseMove orbiting and this class's drag movement. Both are never
        // enabled together.
        if (!isCamMove)
        {
            move.enabled = false;
            isCamMove = true;
        }
        else
        {
            move.enabled = true;
            isCamMove = false;
        }

        // Copies the pressed toggle's state onto the other toggles, so every copy shows the same
        // state.
        for (int i = 0; i < moveToggle.Length; i++)
        {
            if (i != num) moveToggle[i].isOn = moveToggle[num].isOn;
        }
    }
    public void CameraModeChangeBtn(int num)
    {
        if (num != orientationNum || Manager.mg.sceneID != 20) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        // Steps through the modes and wraps around. With three mode buttons the order is 0, 1, 2,
        // 0.
        camModeNum++;
        camModeNum %= camModeBtnObj.Length;

        CameraModeAct(num);
    }
    /// <summary>
    /// Updates the mode icons in both the portrait and landscape sets, then applies the mode. Mode
    /// 0 orbits with MouseMove, 1 uses drag movement, and 2 turns both off and hides the slide
    /// area.
    /// </summary>
    public void CameraModeAct(int num)
    {
        CameraModeBtnCheck(camModeBtnObj);
        CameraModeBtnCheck(camModeBtnObj_H);

        switch (camModeNum)
        {
            case 0:
                move.enabled = true;
                isCamMove = false;
                camSlideAreaObj.SetActive(true);
                break;
            case 1:
                move.enabled = false;
                isCamMove = true;
                camSlideAreaObj.SetActive(true);
                break;
            case 2:
                move.enabled = false;
                isCamMove = false;
                camSlideAreaObj.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Leaves only the button at camModeNum active.
    /// </summary>
    public void CameraModeBtnCheck(GameObject[] btnObj)
    {
        for (int i = 0; i < btnObj.Length; i++)
        {
            if (i == camModeNum) btnObj[i].SetActive(true);
            else btnObj[i].SetActive(false);
        }
    }

    // --- タイムスケール制御 ---
    public void StopBtn(int num)
    {
        if (num != orientationNum || Manager.mg.sceneID != 20) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        // Pausing sets time to 0 and moves every slider to its minimum. Any other non-zero scale
        // counts as running.
        if (Time.timeScale > 0)
        {
            Time.timeScale = 0;

            for (int i = 0; i < timeScaleSlider.Length; i++)
            {
                timeScaleSlider[i].value = timeScaleSlider[i].minValue;
            }
        }
        else if (Time.timeScale == 0)
        {
            // Resuming sets the scale to 1 and moves the sliders to half their maximum. With a
            // maxValue of 200, that midpoint is 100, which TimeScaleSet's value / 100 also maps to
            // 1.
            Time.timeScale = 1;

            for (int i = 0; i < timeScaleSlider.Length; i++)
            {
                timeScaleSlider[i].value = timeScaleSlider[i].maxValue / 2;
            }
        }

        for (int i = 0; i < timeToggle.Length; i++)
        {
            if (i != num) timeToggle[i].isOn = timeToggle[num].isOn;
        }
    }

    /// <summary>
    /// Toggles each slider's visibility on its own, so sliders that start in different states stay
    /// opposite.
    /// </summary>
    public void TimeSliderBtn()
    {
        SoundManager.sdMg.SEPlay(1, 1f, false);

        for (int i = 0; i < timeScaleSlider.Length; i++)
        {
            if (timeScaleSlider[i].gameObject.activeSelf)
            {
                timeScaleSlider[i].gameObject.SetActive(false);
            }
            else
            {
                timeScaleSlider[i].gameObject.SetActive(true);
            }
        }
    }

    // --- スライダー制御 ---
    public void SliderChangeBtn(int num)
    {
        // Hides the arrows, destination buttons, texts and lock window before it opens a slider.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        Swapper.swapper.arrowObj.SetActive(false);
        goToBtnObj.SetActive(false);

        TextObjFalse();

        Manager.mg.lockWinObj.SetActive(false);

        // ボディカラー変更時にスワップ変える
        if (num == 0 && Manager.mg.swapIndex != 1) Swapper.swapper.SwapAct(1);

        // Sliders 1 and 2 move the camera close to the character. The body slider does not.
        if ( num == 1 || num == 2)
        {
            CharaUpCameraSet();
        }

        // Leaves only slider num visible. Any other num hides them all.
        for (int i = 0; i < sliderObj.Length; i++)
        {
            if (i == num) sliderObj[i].SetActive(true);
            if (i != num) sliderObj[i].SetActive(false);
        }
    }
    /// <summary>
    /// Turns off orbiting and sets a fixed close-up: field of view 5, with the camera at 0.435
    /// above Manager.mg.menuCamYpos. Horizontal position and depth are kept.
    /// </summary>
    void CharaUpCameraSet()
    {
        uiMg.move.enabled = false;
        uiMg.cam.fieldOfView = 5;
        cam.transform.position = new Vector3(
            cam.transform.position.x, Manager.mg.menuCamYpos + 0.435f, cam.transform.position.z);
    }

    // --- スクロール変更 ---
    public void ScrollChange_V()
    {
        SoundManager.sdMg.SEPlay(1, 1f, false);

        // Swaps which scroll content is visible and points ScrollRect.content at it, so scrolling
        // moves the list that is on screen.
        if (scrollBar_vObj[0].activeInHierarchy) // 右から
        {
            scrollBar_vObj[0].SetActive(false);
            scrollBar_vObj[1].SetActive(true);
            scrollRect[0].content = scrollBar_vObj[1].transform as RectTransform;
        }
        else if (!scrollBar_vObj[0].activeInHierarchy) // 左から
        {
            scrollBar_vObj[0].SetActive(true);
            scrollBar_vObj[1].SetActive(false);
            scrollRect[0].content = scrollBar_vObj[0].transform as RectTransform;
        }
    }
    /// <summary>
    /// Does the same as ScrollChange_V for the landscape list through scrollRect[1].
    /// </summary>
    public void ScrollChange_H()
    {
        SoundManager.sdMg.SEPlay(1, 1f, false);

        if (scrollBar_hObj[0].activeInHierarchy) // 右から
        {
            scrollBar_hObj[0].SetActive(false);
            scrollBar_hObj[1].SetActive(true);
            scrollRect[1].content = scrollBar_hObj[1].transform as RectTransform;
        }
        else if (!scrollBar_hObj[0].activeInHierarchy) // 左から
        {
            scrollBar_hObj[0].SetActive(true);
            scrollBar_hObj[1].SetActive(false);
            scrollRect[1].content = scrollBar_hObj[0].transform as RectTransform;
        }
    }

    /// <summary>
    /// Wraps the angle by 360 at most once, then clamps it. For example, -370 becomes -10, which is
    /// then clamped to [min, max].
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360) angle += 360;
        if (angle > 360) angle -= 360;

        return Mathf.Clamp(angle, min, max);
    }

    // --- 髪型変更 ---
    public void HairTypeChange()
    {
        // Flips each pair between its two hair objects. A pair with neither object active is left
        // unchanged.
        for (int i = 0; i < hairObj.Length; i++)
        {
            if (hairObj[i].activeInHierarchy)  // ロング→ポニーテール
            {
                hairObj[i].SetActive(false);
                hair_bObj[i].SetActive(true);
            }
            else if (hair_bObj[i].activeInHierarchy)  // ポニーテール→ロング
            {
                hairObj[i].SetActive(true);
                hair_bObj[i].SetActive(false);
            }
        }
    }

    // ================================================
    // --- タイムスケール制御 ---
    public void TimeScaleSet(int num)
    {
        // Slider values are percentages. For example, 50 gives a time scale of 0.5, and the value
        // is then copied to the other sliders.
        Time.timeScale = timeScaleSlider[num].value / 100;

        for (int i = 0; i < timeScaleSlider.Length; i++)
        {
            if (i != num) timeScaleSlider[i].value = timeScaleSlider[num].value;
        }
    }

    // --- カメラリセット ---
    public void CameraReset()
    {
        // Returns to mode 0 (orbit on, slide area shown) with the matching icons, then resets the
        // zoom to 10.
        camModeNum = 0;

        for (int i = 0; i < 2; i++)
        {
            CameraModeAct(i);
        }

        cam.fieldOfView = 10;
    }

    // --- 水着カラー ---
    public void BikiniTypeColorSet(int num)
    {
        // The slider percentage becomes one channel. For example, 75 gives 0.75, and the other two
        // channels keep their current values.
        float colNum = bikiniColorSlider[num].value / 100;
        int cIndex = Manager.mg.swapIndex;

        for (int i = 0; i < 2; i++)
        {
            // Only the current costume's row is coloured. Empty slots are skipped.
            if (bikiniTypeRen[cIndex, i] != null)
            {
                switch (num)
                {
                    case 0:
                        bikiniTypeRen[cIndex, i].material.color = 
                            new Color(colNum, bikiniTypeRen[cIndex, i].material.color.g, bikiniTypeRen[cIndex, i].material.color.b);
                        break;
                    case 1:
                        bikiniTypeRen[cIndex, i].material.color =
                            new Color(bikiniTypeRen[cIndex, i].material.color.r, colNum, bikiniTypeRen[cIndex, i].material.color.b);
                        break;
                    case 2:
                        bikiniTypeRen[cIndex, i].material.color =
                            new Color(bikiniTypeRen[cIndex, i].material.color.r, bikiniTypeRen[cIndex, i].material.color.g, colNum);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    // --- 髪カラー ---
    public void HairTypeColorSet(int num)
    {
        // Colours the current costume's selected hair renderer.
        float colNum = hairColorSlider[num].value / 100;
        int cIndex = Manager.mg.swapIndex;
        int hIndex = Manager.mg.hairIndex;

        switch (num)
        {
            case 0:
                hairTypeRen[cIndex, hIndex].material.color = new Color(colNum, hairTypeRen[cIndex, hIndex].material.color.g, hairTypeRen[cIndex, hIndex].material.color.b);
                // Built from the hair's just-updated colour, so the cat ears always end up the
                // same colour as the hair.
                catMimiRen[cIndex].material.color = new Color(colNum, hairTypeRen[cIndex, hIndex].material.color.g, hairTypeRen[cIndex, hIndex].material.color.b);
                break;
            case 1:
                hairTypeRen[cIndex, hIndex].material.color = new Color(hairTypeRen[cIndex, hIndex].material.color.r, colNum, hairTypeRen[cIndex, hIndex].material.color.b);
                catMimiRen[cIndex].material.color = new Color(hairTypeRen[cIndex, hIndex].material.color.r, colNum, hairTypeRen[cIndex, hIndex].material.color.b);
                break;
            case 2:
                hairTypeRen[cIndex, hIndex].material.color = new Color(hairTypeRen[cIndex, hIndex].material.color.r, hairTypeRen[cIndex, hIndex].material.color.g, colNum);
                catMimiRen[cIndex].material.color = new Color(hairTypeRen[cIndex, hIndex].material.color.r, hairTypeRen[cIndex, hIndex].material.color.g, colNum);
                break;
            default:
                break;
        }
    }

    // --- 瞳カラー ---
    public void EyeColorSet(int num)
    {
        float colNum = eyeColorSlider[num].value / 100;
        int cIndex = Manager.mg.swapIndex;

        // Changes one channel on the first two materials of the current costume's eye renderer, so
        // that renderer needs at least two.
        Material[] eyeMat = eyeRen[cIndex].materials;

        for (int i = 0; i < 2; i++)
        {
            switch (num)
            {
                case 0:
                    eyeMat[i].color = new Color(colNum, eyeMat[i].color.g, eyeMat[i].color.b);
                    break;
                case 1:
                    eyeMat[i].color = new Color(eyeMat[i].color.r, colNum, eyeMat[i].color.b);
                    break;
                case 2:
                    eyeMat[i].color = new Color(eyeMat[i].color.r, eyeMat[i].color.g, colNum);
                    break;
                default:
                    break;
            }
        }
    }
    // ================================================
    // --- ここからアクセサリー制御 ---
    // ================================================

    // --- アクセOnじOff ---
    public void AccChangeBtn(int num)
    {
        // With the same guard as the other edit handlers, it zooms on the character first.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        int cIndex = Manager.mg.swapIndex;

        // Toggles accessory num on the current costume and records the choice in isAccSetNow.
        // Turning it on opens the lock window if the accessory is unowned; turning it off hides
        // the window. A costume with a null slot is unaffected.
        if (acc_Obj[cIndex, num] != null)
        {
            if (acc_Obj[cIndex, num].activeSelf)
            {
                acc_Obj[cIndex, num].SetActive(false);
                Manager.mg.isAccSetNow[num] = false;

                Manager.mg.lockWinObj.SetActive(false);
            }
            else
            {
                acc_Obj[cIndex, num].SetActive(true);
                Manager.mg.isAccSetNow[num] = true;

                StockCheckToSet(5, num, StockList.stkList.stockList_Acc);
            }
        }
    }

    // --- 全てのアクセOFF ---
    public void AccAllFalse()
    {
        // Turns off every accessory on every costume and clears every isAccSetNow flag.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        for (int cNum = 0; cNum < acc_Obj.GetLength(0); cNum++)
        {
            for (int accNum = 0; accNum < acc_Obj.GetLength(1); accNum++)
            {
                // A costume without this accessory has a null slot, which is skipped.
                if (acc_Obj[cNum, accNum] != null)
                {
                    acc_Obj[cNum, accNum].SetActive(false);
                }
                // Runs for each slot, even a null one, so the flag clears even where a costume
                // lacks that accessory.
                Manager.mg.isAccSetNow[accNum] = false;
            }
        }
        Manager.mg.lockWinObj.SetActive(false);
    }

    // --- 矢印ボタンの在庫系設定 ---
    public void ArrowBtnSet(int cateNum)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        SoundManager.sdMg.SEPlay(1, 1f, false);

        // A repeated tap on the same category toggles the arrows; a new category always shows
        // them.
        if (selCateNum == cateNum)
        {
            Swapper.swapper.arrowObj.SetActive(!Swapper.swapper.arrowObj.activeSelf);
        }
        else
        {
            Swapper.swapper.arrowObj.SetActive(true);
        }

        selCateNum = cateNum;

        // 2以外の場合、ビキニの色が保存できてしまうので、
        // 初期かされる度にDevのRemoveを行う事で対処。
        for (int i = 0; i < arrowBtn.Length; i++)
        {
            arrowBtn[i].onClick.RemoveAllListeners();
        }

        // Rebinds both arrows to the category's stepper: 1 costume, 2 bikini, 3 eye slot 0, -3 eye
        // slot 1, 4 hair. Costume and bikini reset the camera; the others zoom on the character.
        // Any other value leaves the arrows with no listeners.
        switch (cateNum)
        {
            case 1:
                arrowBtn[0].onClick.AddListener(delegate { Swapper.swapper.SwapNextBtn(-1); });
                arrowBtn[1].onClick.AddListener(delegate { Swapper.swapper.SwapNextBtn(1); });
                CameraReset();
                break;
            case 2:
                arrowBtn[0].onClick.AddListener(delegate { BikiniNextBtn(-1); });
                arrowBtn[1].onClick.AddListener(delegate { BikiniNextBtn(1); });
                CameraReset();
                if (Manager.mg.swapIndex != 1) Swapper.swapper.SwapAct(1);
                break;
            case 3:
                arrowBtn[0].onClick.AddListener(delegate { Eye_L_NextBtn(-1); });
                arrowBtn[1].onClick.AddListener(delegate { Eye_L_NextBtn(1); });
                CharaUpCameraSet();
                break;
            case -3:
                arrowBtn[0].onClick.AddListener(delegate { Eye_R_NextBtn(-1); });
                arrowBtn[1].onClick.AddListener(delegate { Eye_R_NextBtn(1); });
                CharaUpCameraSet();
                break;
            case 4:
                arrowBtn[0].onClick.AddListener(delegate { HairNextBtn(-1); });
                arrowBtn[1].onClick.AddListener(delegate { HairNextBtn(1); });
                CharaUpCameraSet();
                break;
            default:
                break;
        }

        SliderObjFalse();
    }

    // --- 髪型変更（行列対応） ---
    public void HairTypeChangeBtn()
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        // Steps forward and wraps. With three hair styles, index 2 goes to 0.
        Manager.mg.hairIndex++;
        Manager.mg.hairIndex %= Manager.mg.hairTotalNum;

        StockCheckToSet(4, Manager.mg.hairIndex, StockList.stkList.stockList_Hair);

        HairTypeChangeAct();
    }
    // --- 髪型ボタン遷移（行列対応） ---
    public void HairNextBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        // Steps by num and wraps at both ends. Going back from 0 gives hairTotalNum - 1, and going
        // past the end gives 0.
        Manager.mg.hairIndex += num;

        if (Manager.mg.hairIndex < 0) Manager.mg.hairIndex = Manager.mg.hairTotalNum - 1;
        else if (Manager.mg.hairIndex > Manager.mg.hairTotalNum - 1) Manager.mg.hairIndex = 0;

        StockCheckToSet(4, Manager.mg.hairIndex, StockList.stkList.stockList_Hair);

        HairTypeChangeAct();
    }
    // --- 髪型変更 ---
    public void HairTypeChangeAct()
    {
        // 髪型変更
        for (int i = 0; i < hairType_Obj.GetLength(1); i++)
        {
            // Activates only the chosen style in the current costume's row and deactivates the
            // others.
            if (i == Manager.mg.hairIndex)
            {
                hairType_Obj[Manager.mg.swapIndex, i].SetActive(true);
            }
            else
            {
                hairType_Obj[Manager.mg.swapIndex, i].SetActive(false);
            }
        }
        // 髪色
        for (int i = 0; i < 3; i++)
        {
            // Reapplies all three slider channels, so the newly shown hair takes the current
            // colour.
            HairTypeColorSet(i);
        }
    }

    // --- 瞳変更（行列対応） ---
    public void EyeTypeChangeBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        int cIndex = Manager.mg.swapIndex;

        // num selects eye slot 0 or 1. The index steps forward and wraps by eyeTotalNum.
        Manager.mg.eyeIndex[num]++;
        Manager.mg.eyeIndex[num] %= Manager.mg.eyeTotalNum;

        StockCheckToSet(3, Manager.mg.eyeIndex[num], StockList.stkList.stockList_Eye);

        EyeTypeChangeAct(cIndex, num);
    }
    // --- 右瞳ボタン遷移（行列対応） ---
    public void Eye_L_NextBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        // Slot 0 steps by num and wraps at both ends.
        Manager.mg.eyeIndex[0] += num;

        if (Manager.mg.eyeIndex[0] < 0) Manager.mg.eyeIndex[0] = Manager.mg.eyeTotalNum - 1;
        else if (Manager.mg.eyeIndex[0] > Manager.mg.eyeTotalNum - 1) Manager.mg.eyeIndex[0] = 0;

        StockCheckToSet(3, Manager.mg.eyeIndex[0], StockList.stkList.stockList_Eye);

        EyeTypeChangeAct(Manager.mg.swapIndex, 0);
    }
    // --- 左瞳ボタン遷移（行列対応） ---
    public void Eye_R_NextBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        CharaUpCameraSet();

        // Slot 1 steps by num and wraps at both ends.
        Manager.mg.eyeIndex[1] += num;

        if (Manager.mg.eyeIndex[1] < 0) Manager.mg.eyeIndex[1] = Manager.mg.eyeTotalNum - 1;
        else if (Manager.mg.eyeIndex[1] > Manager.mg.eyeTotalNum - 1) Manager.mg.eyeIndex[1] = 0;

        StockCheckToSet(3, Manager.mg.eyeIndex[1], StockList.stkList.stockList_Eye);

        EyeTypeChangeAct(Manager.mg.swapIndex, 1);
    }
    // --- 瞳変更 ---
    public void EyeTypeChangeAct(int cIndex, int num)
    {
        Material[] eyeMat = eyeRen[cIndex].materials;

        // The material path joins the index and the slot. For example, eyeIndex[1] = 2 loads
        // "Materials/eye_2_1".
        eyeMat[num] = Resources.Load("Materials/eye_" + Manager.mg.eyeIndex[num] + "_" + num) as Material;
        // The array is written back because Renderer.materials hands out a copy of the array.
        // Changing only the copy would not update the renderer.
        eyeRen[cIndex].materials = eyeMat;

        for (int i = 0; i < 3; i++)
        {
            EyeColorSet(i);
        }
    }

    // ↓↓↓↓↓↓↓↓↓↓ビキニ属性変更↓↓↓↓↓↓↓↓↓↓↓↓↓
    // --- ビキニ変更 ---
    public void BikiniTypeChangeBtn()
    {
        // Bikini materials live in costume row 1, so the costume switches to 1 before the index
        // changes.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        int cIndex = Manager.mg.swapIndex;

        // ビキニじゃない時はビキニに変更してから処理開始
        if (cIndex != 1)
        {
            Swapper.swapper.SwapAct(1);
            cIndex = 1;
        }

        // Steps forward and wraps by bikiniTotalNum.
        Manager.mg.bikiniIndex++;
        Manager.mg.bikiniIndex %= Manager.mg.bikiniTotalNum;

        StockCheckToSet(2, Manager.mg.bikiniIndex, StockList.stkList.stockList_Bikini);

        BikiniTypeChangeAct(cIndex);
    }
    // --- ビキニボタン遷移 ---
    public void BikiniNextBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        int cIndex = Manager.mg.swapIndex;

        // ビキニじゃない時はビキニに変更してから処理開始
        if (cIndex != 1)
        {
            Swapper.swapper.SwapAct(1);
            cIndex = 1;
        }

        // Steps by num and wraps at both ends, as HairNextBtn does.
        Manager.mg.bikiniIndex += num;

        if (Manager.mg.bikiniIndex < 0) Manager.mg.bikiniIndex = Manager.mg.bikiniTotalNum - 1;
        else if (Manager.mg.bikiniIndex > Manager.mg.bikiniTotalNum - 1) Manager.mg.bikiniIndex = 0;

        StockCheckToSet(2, Manager.mg.bikiniIndex, StockList.stkList.stockList_Bikini);

        BikiniTypeChangeAct(cIndex);
    }
    // --- ビキニ変更 ---
    public void BikiniTypeChangeAct(int cIndex)
    {
        // 変更実装
        for (int i = 0; i < 2; i++)
        {
            if (bikiniTypeRen[cIndex, i] != null)
            {
                // Loads "Materials/bikini_" plus the index into each non-null slot of the row,
                // then reapplies the three slider colours below.
                bikiniTypeRen[cIndex, i].material = Resources.Load("Materials/bikini_" + Manager.mg.bikiniIndex) as Material;
            }
        }
        // 全部カラースライダーにかかってるから直接書くのが楽だと思う
        for (int i = 0; i < 3; i++)
        {
            BikiniTypeColorSet(i);
        }
    }

    // --- アイテム在庫確認系の確認とか表記とか ---
    public void StockCheckToSet(int cateNum, int indexNum, List<int> list)
    {
        // Plays the tap sound on every call, owned or not.
        SoundManager.sdMg.SEPlay(1, 1f, false);

        bool isOwned = false;
        int indexTop = 0;

        isOwned = StockList.stkList.StockCheck(isOwned, list, indexNum);

        if (!isOwned)
        {
            // Finds the first sheet row whose Category matches. Rows of one category must be
            // contiguous and in index order, because the item's row is that first row plus
            // indexNum. If no row matches, indexTop stays 0.
            for (int i = 0; i < StockList.stkList.item_list.sheets[0].list.Count; i++)
            {
                if (cateNum == StockList.stkList.item_list.sheets[0].list[i].Category)
                {
                    indexTop = i;
                    break;
                }
            }

            TextObjFalse();
            SliderObjFalse();

            Manager.mg.lockWinObj.SetActive(true);
            // For example, if bikini rows start at row 10 and bikiniIndex is 3, the price and name
            // come from row 13.
            Manager.mg.salePoint = (long)StockList.stkList.item_list.sheets[0].list[indexTop + indexNum].Price;   // 値段
            Manager.mg.lockWinPtTxt.text = Manager.mg.salePoint.ToString("N0");
            Manager.mg.lockWinNameTxt.text = StockList.stkList.item_list.sheets[0].list[indexTop + indexNum].Name;   // アイテム名

            // Clears the old action, so the button runs only the one added below.
            Manager.mg.unLockBtn.onClick.RemoveAllListeners();

            // If the price fits within lovePoint, the button adds the item to the list. Otherwise
            // it only closes the window.
            if (Manager.mg.salePoint <= Manager.mg.lovePoint)
            {
                Manager.mg.unLockBtn.onClick.AddListener(
                    delegate { StockList.stkList.StockAdd(indexNum, list); });
                Manager.mg.lockWinTxt.text = Manager.mg.buyOk_Txt;
                Manager.mg.unLockBtn.GetComponentInChildren<Text>().text = "解除";
            }
            else
            {
                Manager.mg.unLockBtn.onClick.AddListener(
                    delegate { LockWindowClose(); });
                Manager.mg.lockWinTxt.text = Manager.mg.buyNo_Txt;
                Manager.mg.unLockBtn.GetComponentInChildren<Text>().text = "ＯＫ";
            }
        }
        else
        {
            // An owned item hides any lock window left from an earlier choice.
            Manager.mg.lockWinObj.SetActive(false);
        }
    }
    /// <summary>
    /// Used as the button action when the item costs more than lovePoint.
    /// </summary>
    public void LockWindowClose()
    {
        Manager.mg.lockWinObj.SetActive(false);
    }

    // --- セーブロードで仕様
    public void CothReloadWinOpen()
    {
        // Opens the confirm window for reloading the saved model, with the usual guard.
        if (Manager.mg.blkOutObj.activeInHierarchy || isIsland || MaioWinObj.activeInHierarchy) return;

        SliderObjFalse();
        reChkWin.SetActive(true);
    }
    public void CothReloadWinClose()
    {
        reChkWin.SetActive(false);
    }
    /// <summary>
    /// Clears the lock window, the confirm window and the sliders before ModelDataLoad restores the
    /// saved model.
    /// </summary>
    public void CothReloadAct()
    {
        Manager.mg.lockWinObj.SetActive(false);    // 在庫なしウィンドウ非表示
        CothReloadWinClose();   // 自分のウィンドウを閉じる

        SliderObjFalse();

        Manager.mg.ModelDataLoad();
    }

    // --- 端末の向き取得 ---
    DeviceOrientation getOrientation()
    {
        // Falls back to the screen shape when the sensor gives Unknown. Taller than wide counts as
        // portrait; square or wider counts as LandscapeLeft.
        DeviceOrientation or = Input.deviceOrientation;

        if (or == DeviceOrientation.Unknown)
        {
            if (Screen.width < Screen.height) or = DeviceOrientation.Portrait;
            else or = DeviceOrientation.LandscapeLeft;
        }

        return or;
    }
}
