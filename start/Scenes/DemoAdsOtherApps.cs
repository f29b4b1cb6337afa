// The other-apps list's demo scene (DemoAdsOtherApps), played as the editor plays it: the list's loader, started
// by the demo, and the demo, which puts each app's image on one of its children when Space is pressed.
using CytaVan.Core.AdsOtherApps;
using UnityEngine;

public static partial class SceneTable
{
    static void DemoAdsOtherApps()
    {
        Set(Obj("AdsOtherApps", typeof(AdsOtherApps)).GetComponent<AdsOtherApps>(), ("Autostart", false));
        var demo = Obj("DemoAdsOtherApps", typeof(global::DemoAdsOtherApps));
        for (int i = 0; i < 4; i++) Child(demo, "App" + i, typeof(MeshRenderer));
    }
}
