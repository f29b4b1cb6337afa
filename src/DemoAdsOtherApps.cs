/*
 * Demo scene script that subscribes to AdsOtherApps' result events and starts loading the list in
 * Start. When Space is pressed, it puts each app's image onto the renderer of a matching child
 * object.
 */
using UnityEngine;
using System.Linq;

public class DemoAdsOtherApps : MonoBehaviour {
	[SerializeField]
	CytaVan.Core.AdsOtherApps.AdsOtherApps adsOtherApps;
	Transform[] children;

	// Use this for initialization
	void Start () {
		// Unity includes this object's own Transform at index 0, which is why the loop starts at
		// 1.
		children = GetComponentsInChildren<Transform> ();
		if (adsOtherApps) {
			adsOtherApps.OnSuccess += OnAppsListLoaded;
			adsOtherApps.OnFail += OnAppsListFailed;
			adsOtherApps.LaunchAdsOtherApps();
		}
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) {
			// Child i shows app i - 1. For example, 5 apps and 4 transforms give i = 1..3, apps
			// 0..2.
			int cnt = Mathf.Min(adsOtherApps.AppsList.Length + 1, children.Length);
			for (int i = 1; i < cnt; i++) {
				// Declared inside the loop so each lambda captures its own transform rather than
				// the last one.
				Transform tr = children [i];
				StartCoroutine (adsOtherApps.LoadImageInUnity (adsOtherApps.AppsList [i - 1], (Texture tex, CytaVan.Core.AdsOtherApps.AdsOtherAppModel appsModel) => {
					tr.renderer.material.mainTexture = tex;
				}));

			}
		}
	}
	void OnDisable() {
		if (adsOtherApps) {
			adsOtherApps.OnSuccess -= OnAppsListLoaded;
			adsOtherApps.OnFail -= OnAppsListFailed;
		}
	}
	void OnAppsListLoaded(CytaVan.Core.AdsOtherApps.AdsOtherAppModel[] appsList) {
		Debug.Log ("OnAppsListLoaded, size = " + appsList.Length);
	}

	void OnAppsListFailed(string msg) {
		Debug.Log ("OnAppsListFailed, error: " + msg);
	}
}
