/*
 * Starts and stops the device's busy spinner through the one instance Awake stores in aci.
 */
using UnityEngine;

public class ActivityIndicator : MonoBehaviour
{
    public static ActivityIndicator aci;

    void Awake()
    {
        aci = this;
    }

    // 端末のくるくる表示
    public void Show()
    {
        Handheld.StartActivityIndicator();
    }

    public void Hide()
    {
        Handheld.StopActivityIndicator();
    }
}
