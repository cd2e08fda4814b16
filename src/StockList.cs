using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System; //Action used
using System.Collections.Generic;

public class StockList : MonoBehaviour
{
    //stkList
    public static StockList stkList;

    //ストック用配列
    public List<int> stockList_Body; //ボディ
    public List<int> stockList_Eye; //眼
    public List<int> stockList_Hair; //髪
    public List<int> stockList_Bikini; //水着
    public List<int> stockList_Acc; //アクセサリ
    public Entity_item_list item_list;

    void Awake()
    {
        stkList = this;
    }

    //獲得済みチェック
    public bool StockCheck(bool isCheck, List<int> list, int id)
    {
        // Returns true only when id is already in list; an empty list gives false. The isCheck
        // argument is not read.
        bool check = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == id)
            {
                check = true;
              break;
            }
            check = false;
        }

        return check;
    }

    //ストック購入
    public void StockAdd(int addNum, List<int> list)
    {		
	//SE
		SoundManager.sdMg.SEPlay(1, 1.0f, false);
		
		// Nothing here checks for duplicates or that lovePoint covers salePoint; callers must
		// check with StockCheck and the balance before buying.
		Manager.mg.lockWinObj.SetActive(false);

        // The item list is saved before DataSave so both stored states include the purchase
        // together.
        list.Add(addNum);
        //ラブポイント減算
        Manager.mg.lovePoint -= Manager.mg.salePoint;

		//保存
        StockSave();
		
		//ゲームステータス含む保存
        Manager.mg.DataSave();	
		
		//ボイス
		SoundManager.sdMg.VoicePlay(14, 1.0f);		
    }

    /// <summary>
    /// ストック保存
    /// </summary>
    public void StockSave()
    {
        //保存
        PlayerPrefsUtility.SaveList<int>("stockList_Body", stockList_Body);
        PlayerPrefsUtility.SaveList<int>("stockList_Eye", stockList_Eye);
        PlayerPrefsUtility.SaveList<int>("stockList_Hair", stockList_Hair);
        PlayerPrefsUtility.SaveList<int>("stockList_Bikini", stockList_Bikini);
        PlayerPrefsUtility.SaveList<int>("stockList_Acc", stockList_Acc);
    }

    /// <summary>
    /// ストックロード
    /// </summary>
    public void StockLoad()
    {
        //各リストのデータ取得
        List<int> checkList = PlayerPrefsUtility.LoadList<int>("stockList_Body");
        // An empty saved list leaves the list as already set up, so inspector defaults stand until
        // something is stored.
        if (checkList.Count > 0)
        {
            stockList_Body = checkList;
        }

        checkList = PlayerPrefsUtility.LoadList<int>("stockList_Eye");
        if (checkList.Count > 0)
        {
            stockList_Eye = checkList;
        }

        checkList = PlayerPrefsUtility.LoadList<int>("stockList_Hair");
        if (checkList.Count > 0)
        {
            stockList_Hair = checkList;
        }

        checkList = PlayerPrefsUtility.LoadList<int>("stockList_Bikini");
        if (checkList.Count > 0)
        {
            stockList_Bikini = checkList;
        }

        checkList = PlayerPrefsUtility.LoadList<int>("stockList_Acc");
        if (checkList.Count > 0)
        {
            stockList_Acc = checkList;
        }
    }

}
