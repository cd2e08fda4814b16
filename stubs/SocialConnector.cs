// Stand-in for the SocialConnector share plugin: the device's share sheet is not rebuilt here.
// Only the members the game calls; it keeps the last post and records a line for each post.
using UnityEngine;

public static class SocialConnector
{
    public enum ServiceType { Twitter }

    public static ServiceType Service { get; private set; }
    public static string Text { get; private set; }
    public static string Url { get; private set; }
    public static string ImagePath { get; private set; }

    public static void PostMessage(ServiceType service, string text, string url, string imagePath)
    {
        Service = service;
        Text = text;
        Url = url;
        ImagePath = imagePath;
        Host.Record("SocialConnector: PostMessage " + service + " text \"" + text.Replace("\n", "\\n") + "\" url \"" + url + "\" image \"" + imagePath + "\"");
    }
}
