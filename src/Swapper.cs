/*
 * Shows one body of character at a time and puts the current outfit back on it whenever the choice
 * changes. SwapNextBtn steps index from an arrow button and passes it to UiManager's
 * StockCheckToSet. It then calls SwapAct, which activates that body, stores the index in
 * Manager.mg.swapIndex and reapplies hair, eyes, bikini and accessories.
 */
using UnityEngine;

public class Swapper : MonoBehaviour
{
    public static Swapper swapper;

    // ボディ（Manager.Start で "Body_" + 番号 から取得）
    public GameObject[] character;
    // 表示中のボディ
    public int index = 0;
    // 矢印ボタン
    public GameObject arrowObj;

    void Awake()
    {
        swapper = this;
    }

    public void SwapperInit()
    {
        // Only the body at index stays active; every entry of character must be set first, or
        // SetActive on a null entry throws.
        for (int i = 0; i < character.Length; i++)
        {
            character[i].SetActive(i == index);
        }
        arrowObj.SetActive(false);
    }

    // --- コスチューム矢印ボタン ---
    public void SwapNextBtn(int num)
    {
        if (Manager.mg.blkOutObj.activeInHierarchy || UiManager.uiMg.isIsland || UiManager.uiMg.MaioWinObj.activeInHierarchy) return;

        // With two bodies, stepping past 1 gives 0, and stepping before 0 gives 1.
        index += num;

        // Wraps in both directions, as UiManager.HairNextBtn does.
        if (index < 0) index = character.Length - 1;
        else if (index > character.Length - 1) index = 0;

        UiManager.uiMg.StockCheckToSet(1, index, StockList.stkList.stockList_Body);

        SwapAct(index);
    }

    // --- ボディ切り替え ---
    public void SwapAct(int num)
    {
        for (int i = 0; i < character.Length; i++)
        {
            character[i].SetActive(i == num);
        }
        index = num;
        Manager.mg.swapIndex = num;

        // 今の衣装を表示中のボディに反映
        UiManager.uiMg.HairTypeChangeAct();
        UiManager.uiMg.EyeTypeChangeAct(index, 0);
        UiManager.uiMg.EyeTypeChangeAct(index, 1);
        UiManager.uiMg.BikiniTypeChangeAct(index);
        for (int i = 0; i < Manager.mg.isAccSetNow.Length; i++)
        {
            Manager.mg.AccObjSet(UiManager.uiMg.acc_Obj, Manager.mg.isAccSetNow[i], i);
        }
    }
}
