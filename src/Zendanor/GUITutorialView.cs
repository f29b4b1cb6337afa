/*
 * Tweens a camera holder so that a scene object found by name ends up in the main camera's view.
 * FocusTo keeps the camera's height, lines up x with the target and pulls z back along the current
 * pitch. It then tweens linearly to that point and runs the given callback when the tween
 * completes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using CytaVan.Core;
using CytaVan.Utils;

namespace Zendanor
{
	public class GUITutorialView : MonoBehaviour {
		
		void OnClick()
		{
			GameObject g = GameObject.Find("prf_House0");
			
			if (g != null)
			{	
				FocusTo(g.transform.position,1, MyFunction);
			}
			
		}
		
		void MyFunction()
		{
			Debug.Log("mf ok "+ Camera.main.transform.eulerAngles.x);
		}
		
		void DoIt(string type, NextAction function)
		{
		}
		
		public GameObject TutorialHand;
		
		public delegate void NextAction();
		public GameObject CamObj;
		public void FocusTo(Vector3 pos, float time, TweenDelegate.TweenCallback callback)
		{
			float ang =Camera.main.transform.eulerAngles.x*Mathf.PI/180;
			
			Vector3 nv = pos;
			// The z offset is the height difference divided by tan(pitch); with pitch 45°, camera
			// y 10 and target y 0, the camera ends 10 units behind the target in z.
			Vector3 new_camera_pos = new Vector3(nv.x, 
													Camera.main.transform.position.y,
													nv.z - (Camera.main.transform.position.y - nv.y) / Mathf.Tan(ang)
			                                    );
			
			TweenParms tp = new TweenParms().Prop("position", new_camera_pos)
											.Ease(EaseType.Linear);
			tp.OnComplete(callback);
			
			HOTween.To(this.CamObj.transform, time, tp);
			
			// With zero time the main camera is also tweened straight to the target.
			if (time==0)
			HOTween.To(Camera.main.transform, time, tp);
			
		}

		public GameObject Bubl;
		void EndFunction()
		{
		}
		
		public void ShowBubble()
		{

		}
	}
}
