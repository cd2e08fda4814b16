// Stand-in for the video ad service's initializer: not rebuilt here. Only the members the game
// calls, plus the play button of the video window: the "video" lasts videoSeconds of real time,
// then UiManager.MaioPlayEnd runs as the ad's closed callback would. Every step is recorded.
using System.Collections;
using UnityEngine;

public class MaioInitializer : MonoBehaviour
{
    public static MaioInitializer maioMg;
    public bool isMaioInit;
    public float videoSeconds = 3f;
    public bool isPlaying;

    void Awake()
    {
        maioMg = this;
    }

    // Initialises only when the device is online.
    public void MaioInit()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            isMaioInit = true;
            Host.Record("MaioInitializer: MaioInit -> video ad ready");
        }
        else
        {
            Host.Record("MaioInitializer: MaioInit -> offline, video ad not ready");
        }
    }

    // The video window's play button.
    public void MaioPlayBtn()
    {
        if (isPlaying) return;
        if (!isMaioInit || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Host.Record("MaioInitializer: MaioPlayBtn -> video ad not ready, nothing played");
            return;
        }
        StartCoroutine(PlayVideo());
    }

    // Ads run in real time, so the length is counted in unscaled time.
    IEnumerator PlayVideo()
    {
        isPlaying = true;
        Host.Record("MaioInitializer: video ad playing");
        float t = 0;
        while (t < videoSeconds)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        isPlaying = false;
        Host.Record("MaioInitializer: video ad watched and closed");
        UiManager.uiMg.MaioPlayEnd();
    }

    public override string ToString()
    {
        return "MaioInitializer: " + (isMaioInit ? "ready" : "not ready") + (isPlaying ? ", playing" : "");
    }
}
