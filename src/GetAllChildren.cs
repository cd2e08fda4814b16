/*
 * Collects every descendant of an object, but not the object itself, depth first in child order;
 * Scene.Find puts the root in front to search whole trees.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GetAllChildren
{
    // 子孫オブジェクトを全て取得（非アクティブも含む、深さ優先）
    public static List<GameObject> GetAll(GameObject obj)
    {
        List<GameObject> allChildren = new List<GameObject>();
        GetChildren(obj, allChildren);
        return allChildren;
    }

    static void GetChildren(GameObject obj, List<GameObject> allChildren)
    {
        Transform parent = obj.transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            allChildren.Add(child);
            GetChildren(child, allChildren);
        }
    }
}
