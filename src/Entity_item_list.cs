/*
 * Holds a serializable table of sheets, each a named list of rows; the example scene fills it with
 * JsonUtility from item_list.json.
 */
using UnityEngine;
using System.Collections.Generic;

// アイテム表（カテゴリ・名前・値段）
public class Entity_item_list : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name;
        public List<Param> list = new List<Param>();
    }

    [System.Serializable]
    public class Param
    {
        public double Category;
        public string Name;
        public double Price;
    }
}
