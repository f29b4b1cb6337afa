/*
 * Reports a landing to the scene's DollLauncher when the doll's collider enters this floor
 * trigger.
 */
using UnityEngine;

namespace MiniGames.WheelLauncher.Map {
	public class FloorTerminator : MonoBehaviour {
		private DollLauncher DollLauncher;
		// Use this for initialization
		void Start () {
			if (DollLauncher == null) {
				DollLauncher = FindObjectOfType<DollLauncher>();
			}
		}
		
		void OnTriggerEnter(Collider other) {
			if (other.GetComponent<DollLauncher>() != null) {
				DollLauncher.OnLanded();
			}
		}
	}
}
