/*
 * Schedules a repeating Android local notification through a Java plugin class. NotifyInit first
 * cancels and then schedules, both under the same unique_id. Each step creates its own Java
 * object, makes one call on it and disposes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System; //Action使うのに必要

public class NotifyPlugin : MonoBehaviour
{
    //notify
    public static NotifyPlugin notify;


    //通知ID　重複しない数字
    private int unique_id = 311162;

    //最初の処理
    void Awake()
    {

        notify = this;
    }

    //通知
    public void NotifyInit()
    {

        CancelNotifyPlugin();
        NotifyPluginAct();

    }

    private void NotifyPluginAct()
    {

        //　通知タイトル
        string titleString = "3D少女";
        //　通知ステータスバーメッセージ
        string ticker = "3D少女";
        //　通知メッセージ
        string alertString = "キミに会いたい…いますぐ！";
        //　通知時間(秒)
        int fromNow = 604800;

        AndroidJavaObject localNotification = new AndroidJavaObject("jp.my.localnotifyplugin.localNotification");

        if (localNotification != null)
        {
            // fromNow is 604800 seconds, which is seven days.
            localNotification.Call("sendNotificationRepeat", alertString, ticker, titleString, fromNow, unique_id);
            localNotification.Dispose();
        }
    }
    private void CancelNotifyPlugin()
    {

        AndroidJavaObject localNotification = new AndroidJavaObject("jp.my.localnotifyplugin.localNotification");

        if (localNotification != null)
        {
            localNotification.Call("CancelNotification", unique_id);
            localNotification.Dispose();
        }
    }

}
