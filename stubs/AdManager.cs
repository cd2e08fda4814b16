// Stand-in for the ad service's banner and rectangle ads: not rebuilt here. Only the members the
// game calls; each view keeps whether it is loaded, shown or destroyed, and every call is recorded
// with Host.Record so a run shows it.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager adMg;

    // The state of one ad view, as the game would see it on screen.
    public class AdView
    {
        public readonly string name;
        public bool isLoaded, isShown, isDestroyed;

        public AdView(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            if (isDestroyed) return name + " destroyed";
            if (!isLoaded) return name + " not loaded";
            return name + (isShown ? " shown" : " hidden");
        }
    }

    public AdView bannerView = new AdView("banner");
    public AdView rectangleView = new AdView("rectangle");
    public bool isInit;

    void Awake()
    {
        adMg = this;
    }

    public void AdInit()
    {
        isInit = true;
        Host.Record("AdManager: AdInit");
    }

    public void RequestBanner()
    {
        Request(bannerView, "RequestBanner");
    }

    public void RequestRectangle()
    {
        Request(rectangleView, "RequestRectangle");
    }

    // Hides the banner while the loading screen is up.
    public void AdLoadHide_Banner(AdView view)
    {
        view.isShown = false;
        Host.Record("AdManager: AdLoadHide_Banner -> " + view);
    }

    // Hides the rectangle shown during loading and destroys it.
    public void AdDestroyLoadHide_Rectangle(AdView view)
    {
        view.isShown = false;
        view.isLoaded = false;
        view.isDestroyed = true;
        Host.Record("AdManager: AdDestroyLoadHide_Rectangle -> " + view);
    }

    public void AdHide(AdView view)
    {
        view.isShown = false;
        Host.Record("AdManager: AdHide -> " + view);
    }

    public void AdShow(AdView view)
    {
        view.isShown = view.isLoaded && !view.isDestroyed;
        Host.Record("AdManager: AdShow -> " + view);
    }

    // A request loads a fresh view and shows it, once the ads are initialised and the device is
    // online; otherwise nothing loads.
    void Request(AdView view, string call)
    {
        if (!isInit || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Host.Record("AdManager: " + call + " -> " + view + " (" + (isInit ? "offline" : "not initialised") + ")");
            return;
        }
        view.isDestroyed = false;
        view.isLoaded = true;
        view.isShown = true;
        Host.Record("AdManager: " + call + " -> " + view);
    }

    public override string ToString()
    {
        return "AdManager: " + bannerView + ", " + rectangleView;
    }
}
