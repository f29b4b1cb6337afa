/*
 * Owns the factory screen's widgets and switches them among the sewing, doll-sale, pet-sale and
 * sale-all layouts. Each layout sets the visibility of the doll and pet frames, images, buy
 * buttons, timer and acceleration button. Doll and pet images get materials loaded from Resources
 * by joining pathMat with the item's prefabName. A button shown in a layout gets sorting order 1
 * through SetLayer, then CheckLockGUI enables or disables its tk2dUIItem components according to
 * the global GUI lock. HOTween drives the pulsing timer and acceleration button, the bouncing
 * tutorial arrows, and the purchase animation that scrolls the collection while a copy of the
 * bought image flies toward it.
 */
using CytaVan.Core;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Zendanor.Constants;
using Zendanor.Data;
using Zendanor.Debugging;
using System;
using System.Collections;
using UnityEngine;

namespace Zendanor
{
	public class GUIFactoryView : MonoBehaviour
	{
		public GameObject DollFrame;
		public GameObject DollImg;
		public GameObject PetFrame;
		public GameObject PetImg;
		public GameObject DollBuyBtn;
		public GameObject PetBuyBtn;
		public GameObject Timer;
		public GameObject BtnBuyAcceleration;
		public GameObject DollSewingPrice;
		public GameObject PetSewingPrice;
		public tk2dTextMesh LblTimerText;
		public tk2dTextMesh LblDollPrice;
		public tk2dTextMesh LblPetPrice;
		public tk2dTextMesh LblPetName;
		public tk2dTextMesh LblDollName;
		public tk2dTextMesh LblPriceAcceleration;
		public tk2dTextMesh LblDollSewingPrice;
		public tk2dTextMesh LblPetSewingPrice;
		public tk2dUIItem BtnExit;
		public GameObject ArrowExit;
		public GameObject ArrowBuyDoll;
		public GameObject ArrowBuyPet;
		public GameObject ArrowAcceleration;
		public GameObject ScrollContent;
		public tk2dUIScrollableArea ScrollView;
		public GameObject AboutDoll;
		public tk2dTextMesh AboutText;
		/// <summary>
		/// Latest icon made by StartFlyIcon. Each call replaces the reference with a new instance.
		/// </summary>
		private GameObject flyIcon;
		private UnityEngine.Object flyIconPrefab;
		/// <summary>
		/// Resources folder prefix for doll and pet materials, set again before each load.
		/// </summary>
		private string pathMat;
		/// <summary>
		/// Pulse sequences cached by AddPulse. Each is created once and afterwards only played or
		/// paused, so repeated calls reuse the same tween.
		/// </summary>
		private Sequence timerPlatePulse;
		private Sequence sewButtonPulse;
		public float backZ = 100f;
		public float deltaZ = 0.1f;

		private void Awake()
		{
			this.pathMat = "Materials/Dolls/";
		}

		/// <summary>
		/// Joins hours, minutes and seconds without zero padding, so 1 h 5 min 3 s shows as 1:5:3.
		/// Days in the TimeSpan are not shown.
		/// </summary>
		public void SetTimer(TimeSpan dollTime)
		{
			this.LblTimerText.text = string.Concat(new object[]
			{
				dollTime.Hours,
				":",
				dollTime.Minutes,
				":",
				dollTime.Seconds
			});
		}

		public void PulseTimer(bool start = true)
		{
			this.timerPlatePulse = this.AddPulse(this.timerPlatePulse, this.Timer.transform, start);
		}

		public void PulseAccelerateButton(bool start = true)
		{
			this.sewButtonPulse = this.AddPulse(this.sewButtonPulse, this.BtnBuyAcceleration.transform, start);
		}

		/// <summary>
		/// Builds the sequence on first use: it scales the transform to 1.25 times its current
		/// scale over 0.4 s and back, yoyo-looped 6 times, then plays it. With start false it
		/// pauses an existing sequence and does nothing if there is none. The caller must store the
		/// returned sequence, since that is the only reference later calls can reuse or pause.
		/// </summary>
		private Sequence AddPulse(Sequence seq, Transform t, bool start = true)
		{
			if (start)
			{
				if (seq == null)
				{
					seq = new Sequence(new SequenceParms().Loops(6, LoopType.Yoyo));
					seq.Append(HOTween.To(t, 0.4f, "localScale", t.localScale * 1.25f, false, EaseType.EaseInOutSine, 0f));
				}
				seq.Play();
			}
			else if (seq != null)
			{
				seq.Pause();
			}
			return seq;
		}

		/// <summary>
		/// Runs two coroutines side by side. One tweens the collection scroll to scrollPosition (0
		/// to 1); the other launches the flying copy toward the matching spot.
		/// </summary>
		public void AnimateOnBuy(bool isDoll, float scrollPosition)
		{
			// Started by method name with one argument, so renaming FlipScrollView breaks this
			// call without a compile error.
			base.StartCoroutine("FlipScrollView", scrollPosition);
			base.StartCoroutine(this.AnimateFlightOnBuy(scrollPosition, isDoll));
		}

		/// <summary>
		/// Clones the bought doll or pet image with its current material and world position. Over
		/// 1.5 s it moves the clone to a point on the bottom collection strip while shrinking it to
		/// zero.
		/// </summary>
		private IEnumerator AnimateFlightOnBuy(float scrollPosition, bool isDoll)
		{
			Material material;
			Vector3 position;
			UnityEngine.Object flyingObjPrefab;
			if (isDoll)
			{
				material = this.DollImg.renderer.material;
				position = this.DollImg.transform.position;
				flyingObjPrefab = Resources.Load("Prefabs/Factory/prf_DollFly");
			}
			else
			{
				material = this.PetImg.renderer.material;
				position = this.PetImg.transform.position;
				flyingObjPrefab = Resources.Load("Prefabs/Factory/prf_PetFly");
			}
			float time = 1.5f;
			GameObject flyingObj = UnityEngine.Object.Instantiate(flyingObjPrefab) as GameObject;
			flyingObj.renderer.material = material;
			// Sorting order 10 draws the clone above the buttons that SetLayer puts at order 1.
			flyingObj.renderer.sortingOrder = 10;
			flyingObj.transform.position = position;
			// Maps the 0..1 scroll fraction onto a 760-unit band centred on x = 0 at y = -280,
			// with dolls offset 35 left and pets 35 right. For example, a doll at fraction 0.25
			// gives x = -35 + 760 * -0.25 = -225.
			Vector3 tempPos = new Vector3((isDoll ? -35f : 35f) + 760f * (scrollPosition - 0.5f), -280f, -10f);
			TweenParms tweenParms1 = new TweenParms().Prop("position", tempPos).Ease(EaseType.EaseInOutCubic);
			TweenParms tweenParms2 = new TweenParms().Prop("localScale", Vector3.zero).Ease(EaseType.EaseInBack);
			// The position and scale tweens share one duration and run at the same time on the
			// same transform.
			HOTween.To(flyingObj.transform, time, tweenParms1);
			HOTween.To(flyingObj.transform, time, tweenParms2);
			yield return 0;
			yield break;
		}

		/// <summary>
		/// Tweens the scroll area's Value to the target over 0.8 s and waits for the tween to
		/// complete.
		/// </summary>
		private IEnumerator FlipScrollView(float position)
		{
			TweenParms tweenParms = new TweenParms().Prop("Value", position).Ease(EaseType.EaseOutCubic);
			yield return base.StartCoroutine(((Tweener)HOTween.To(this.ScrollView, 0.8f, tweenParms)).WaitForCompletion());
			yield break;
		}

		/// <summary>
		/// Spawns a doll icon at the doll frame and moves it linearly over 1 s to a fixed point.
		/// The optional callback runs when that tween completes, so the caller can chain its next
		/// step.
		/// </summary>
		public void StartFlyIcon(TweenDelegate.TweenCallback callback)
		{
			this.flyIconPrefab = Resources.Load("Prefabs/GUI/Tutorial/prf_IconDoll");
			this.flyIcon = (UnityEngine.Object.Instantiate(this.flyIconPrefab) as GameObject);
			this.flyIcon.transform.position = this.DollFrame.transform.position;
			Vector3 v = new Vector3(-450f, -310f, -10f);
			TweenParms tweenParms = new TweenParms().Prop("position", v).Ease(EaseType.Linear);
			if (callback != null)
			{
				tweenParms.OnComplete(callback);
			}
			HOTween.To(this.flyIcon.transform, 1f, tweenParms);
		}

		/// <summary>
		/// Hides every doll and pet widget, the info panel, the timer and the acceleration button.
		/// </summary>
		public void SetFinish()
		{
			this.AboutDoll.SetActive(false);
			this.DollImg.SetActive(false);
			this.PetImg.SetActive(false);
			this.DollFrame.SetActive(false);
			this.PetFrame.SetActive(false);
			this.Timer.SetActive(false);
			this.BtnBuyAcceleration.SetActive(false);
			this.DollBuyBtn.SetActive(false);
			this.PetBuyBtn.SetActive(false);
			this.DollSewingPrice.SetActive(false);
			this.PetSewingPrice.SetActive(false);
			this.PetSewingPrice.SetActive(false);
			this.DollSewingPrice.SetActive(false);
		}

		/// <summary>
		/// Shows both buy buttons for a finished doll and its pet, and places the info panel at x =
		/// 326. The tutorial is notified with isWaitStartSaleOnFactory only after the layout is
		/// set, so the buttons are already active when that step is checked.
		/// </summary>
		public void SetSaleAll(Doll _currentDoll, Pet pet)
		{
			this.SetDollImages(_currentDoll, pet);
			this.Timer.SetActive(false);
			this.BtnBuyAcceleration.SetActive(false);
			this.DollBuyBtn.SetActive(true);
			this.SetLayer(this.DollBuyBtn, 1);
			// CheckLockGUI runs after SetActive(true) because GetComponentsInChildren with no
			// arguments skips inactive objects, so the items of a hidden button would be left
			// untouched.
			this.CheckLockGUI(this.DollBuyBtn);
			this.PetBuyBtn.SetActive(true);
			this.SetLayer(this.PetBuyBtn, 1);
			this.CheckLockGUI(this.PetBuyBtn);
			this.DollSewingPrice.SetActive(true);
			this.PetSewingPrice.SetActive(true);
			this.PetSewingPrice.SetActive(false);
			this.DollSewingPrice.SetActive(false);
			Vector3 position = this.AboutDoll.transform.position;
			position.x = 326f;
			this.AboutDoll.transform.position = position;
			this.AboutDoll.SetActive(true);
			if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
			{
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitStartSaleOnFactory);
			}
		}

		/// <summary>
		/// Layout for selling a doll alone: loads its material, shows only the doll buy button,
		/// hides all pet widgets, and moves the info panel to the pet frame's x.
		/// </summary>
		public void SetSaleDoll(Doll _currentDoll)
		{
			this.pathMat = "Materials/Dolls/";
			this.LblDollName.text = _currentDoll.name;
			// Resources.Load returns null when no material exists at the path. The log prints the
			// path parts and the result, so a missing asset is visible.
			Material material = Resources.Load(this.pathMat + _currentDoll.prefabName, typeof(Material)) as Material;
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"GUIFactory SetSaleDoll ",
				this.pathMat,
				" - ",
				_currentDoll.prefabName,
				" -- ",
				material
			}));
			this.DollImg.renderer.material = material;
			this.Timer.SetActive(false);
			this.BtnBuyAcceleration.SetActive(false);
			this.DollBuyBtn.SetActive(true);
			this.SetLayer(this.DollBuyBtn, 1);
			this.CheckLockGUI(this.DollBuyBtn);
			this.PetBuyBtn.SetActive(false);
			this.DollSewingPrice.SetActive(false);
			this.PetSewingPrice.SetActive(false);
			this.PetImg.SetActive(false);
			this.PetFrame.SetActive(false);
			this.PetBuyBtn.SetActive(false);
			this.PetSewingPrice.SetActive(false);
			this.DollSewingPrice.SetActive(false);
			Vector3 position = this.AboutDoll.transform.position;
			position.x = this.PetFrame.transform.position.x;
			this.AboutDoll.transform.position = position;
			this.AboutDoll.SetActive(true);
		}

		/// <summary>
		/// Pet-only counterpart of SetSaleDoll: shows the pet image, frame and buy button, and
		/// hides all doll widgets and the info panel.
		/// </summary>
		public void SetSalePet(Pet pet)
		{
			this.pathMat = "Materials/Dolls/";
			UnityEngine.Debug.Log("pet sale");
			this.LblPetName.text = pet.name;
			Material material = Resources.Load(this.pathMat + pet.prefabName, typeof(Material)) as Material;
			this.PetImg.renderer.material = material;
			this.Timer.SetActive(false);
			this.BtnBuyAcceleration.SetActive(false);
			this.DollBuyBtn.SetActive(false);
			this.PetBuyBtn.SetActive(true);
			this.SetLayer(this.PetBuyBtn, 1);
			this.CheckLockGUI(this.PetBuyBtn);
			this.DollSewingPrice.SetActive(false);
			this.PetSewingPrice.SetActive(false);
			this.DollImg.SetActive(false);
			this.DollFrame.SetActive(false);
			this.DollBuyBtn.SetActive(false);
			this.PetImg.SetActive(true);
			this.PetFrame.SetActive(true);
			this.PetSewingPrice.SetActive(false);
			this.DollSewingPrice.SetActive(false);
			this.AboutDoll.SetActive(false);
		}

		/// <summary>
		/// Sets the sorting order of every tk2d sprite and text mesh under the object, so a whole
		/// button draws as one unit. A null object is ignored.
		/// </summary>
		public void SetLayer(GameObject ob, int l)
		{
			if (ob != null)
			{
				tk2dBaseSprite[] sprites = ob.GetComponentsInChildren<tk2dBaseSprite>();
				for (int i = 0; i < sprites.Length; i++)
				{
					sprites[i].SortingOrder = l;
				}
				tk2dTextMesh[] textMeshes = ob.GetComponentsInChildren<tk2dTextMesh>();
				for (int j = 0; j < textMeshes.Length; j++)
				{
					textMeshes[j].SortingOrder = l;
				}
			}
		}

		/// <summary>
		/// Enables each tk2dUIItem under obj unless the GUI is locked. With lock-except on, every
		/// item but the excepted one is disabled whatever the plain lock says. For example, with
		/// the lock off, lock-except on and the exit button excepted, every item here ends up
		/// disabled.
		/// </summary>
		private void CheckLockGUI(GameObject obj)
		{
			tk2dUIItem[] componentsInChildren = obj.GetComponentsInChildren<tk2dUIItem>();
			InputLogicBase inputLogic = MonoSingleton<InsideDataController>.Instance.InputLogic;
			bool lockGUIState = inputLogic.GetLockGUIState();
			bool lockGUIExceptState = inputLogic.GetLockGUIExceptState();
			tk2dUIItem lockGUIExceptObject = inputLogic.GetLockGUIExceptObject();
			foreach (tk2dUIItem tk2dUIItem in componentsInChildren)
			{
				tk2dUIItem.enabled = !lockGUIState;
				if (lockGUIExceptState && tk2dUIItem != lockGUIExceptObject)
				{
					tk2dUIItem.enabled = false;
				}
			}
		}

		/// <summary>
		/// Layout while a doll is being sewn: frames, images and sewing prices shown, buy buttons
		/// hidden, timer and acceleration button active. SetDollImages runs after the pet widgets
		/// are turned on, so for a doll without a pet its hiding of them takes effect.
		/// </summary>
		public void SetSewingDoll(Doll _currentDoll)
		{
			this.AboutDoll.SetActive(false);
			Pet pet = _currentDoll.pet;
			this.PetImg.SetActive(true);
			this.PetFrame.SetActive(true);
			this.PetSewingPrice.SetActive(true);
			this.DollImg.SetActive(true);
			this.DollFrame.SetActive(true);
			this.DollSewingPrice.SetActive(true);
			this.SetToLeft(this.DollFrame);
			this.SetToLeft(this.DollBuyBtn);
			this.SetToRight(this.PetFrame);
			this.SetToRight(this.PetBuyBtn);
			this.SetDollImages(_currentDoll, pet);
			this.Timer.SetActive(true);
			this.BtnBuyAcceleration.SetActive(true);
			this.SetLayer(this.BtnBuyAcceleration, 1);
			this.CheckLockGUI(this.BtnBuyAcceleration);
			this.DollBuyBtn.SetActive(false);
			this.PetBuyBtn.SetActive(false);
			this.DollSewingPrice.SetActive(true);
		}

		private void SetToCenter(GameObject _object)
		{
			Vector3 localPosition = _object.transform.localPosition;
			_object.transform.localPosition = localPosition;
		}

		private void SetToLeft(GameObject _object)
		{
			Vector3 localPosition = _object.transform.localPosition;
			_object.transform.localPosition = localPosition;
		}

		private void SetToRight(GameObject _object)
		{
			Vector3 localPosition = _object.transform.localPosition;
			_object.transform.localPosition = localPosition;
		}

		/// <summary>
		/// Sets the doll's name and material. When a pet is passed, it reads the name and material
		/// from the doll's own pet; otherwise it hides the pet image, frame and buy button.
		/// </summary>
		private void SetDollImages(Doll _currentDoll, Pet _currentPet)
		{
			this.pathMat = "Materials/Dolls/";
			this.LblDollName.text = _currentDoll.name;
			Material material = Resources.Load(this.pathMat + _currentDoll.prefabName, typeof(Material)) as Material;
			this.DollImg.renderer.material = material;
			if (_currentPet != null)
			{
				this.LblPetName.text = _currentDoll.pet.name;
				Material material2 = Resources.Load(this.pathMat + _currentDoll.pet.prefabName, typeof(Material)) as Material;
				this.PetImg.renderer.material = material2;
			}
			else
			{
				this.PetImg.SetActive(false);
				this.PetFrame.SetActive(false);
				this.PetBuyBtn.SetActive(false);
				this.SetToCenter(this.DollImg);
				this.SetToCenter(this.DollFrame);
				this.SetToCenter(this.DollBuyBtn);
			}
		}

		/// <summary>
		/// Shows the arrow and starts an endless yoyo sequence that bobs it between its current
		/// position and 10 units above, 0.5 s each way. The sequence is not stored; hiding only
		/// deactivates the object.
		/// </summary>
		public void ActivateExitArrow(bool activate = true)
		{
			if (!activate)
			{
				this.ArrowExit.SetActive(false);
			}
			else if (this.ArrowExit != null)
			{
				this.ArrowExit.SetActive(true);
				Vector3 position = this.ArrowExit.transform.position;
				Vector3 b = position + new Vector3(0f, 10f, 0f);
				float duration = 0.5f;
				Sequence sequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
				sequence.Append(HOTween.To(this.ArrowExit.transform, duration, "position", position));
				sequence.Append(HOTween.To(this.ArrowExit.transform, duration, "position", b));
				sequence.Play();
			}
		}

		/// <summary>
		/// Same bobbing as ActivateExitArrow, for the buy-doll arrow.
		/// </summary>
		public void ActivateBuyDollArrow(bool activate = true)
		{
			if (!activate)
			{
				this.ArrowBuyDoll.SetActive(false);
			}
			else if (this.ArrowBuyDoll != null)
			{
				this.ArrowBuyDoll.SetActive(true);
				Vector3 position = this.ArrowBuyDoll.transform.position;
				Vector3 b = position + new Vector3(0f, 10f, 0f);
				float duration = 0.5f;
				Sequence sequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
				sequence.Append(HOTween.To(this.ArrowBuyDoll.transform, duration, "position", position));
				sequence.Append(HOTween.To(this.ArrowBuyDoll.transform, duration, "position", b));
				sequence.Play();
			}
		}

		/// <summary>
		/// Unlike the exit and buy-doll variants, a missing arrow reference is ignored both when
		/// showing and when hiding.
		/// </summary>
		public void ActivateBuyPetArrow(bool activate = true)
		{
			if (this.ArrowBuyPet != null)
			{
				if (!activate)
				{
					this.ArrowBuyPet.SetActive(false);
				}
				else
				{
					this.ArrowBuyPet.SetActive(true);
					Vector3 position = this.ArrowBuyPet.transform.position;
					Vector3 b = position + new Vector3(0f, 10f, 0f);
					float duration = 0.5f;
					Sequence sequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
					sequence.Append(HOTween.To(this.ArrowBuyPet.transform, duration, "position", position));
					sequence.Append(HOTween.To(this.ArrowBuyPet.transform, duration, "position", b));
					sequence.Play();
				}
			}
		}

		/// <summary>
		/// Same null-guarded bobbing as ActivateBuyPetArrow, for the acceleration arrow.
		/// </summary>
		public void ActivateAccelArrow(bool activate = true)
		{
			if (this.ArrowAcceleration != null)
			{
				if (!activate)
				{
					this.ArrowAcceleration.SetActive(false);
				}
				else
				{
					this.ArrowAcceleration.SetActive(true);
					Vector3 position = this.ArrowAcceleration.transform.position;
					Vector3 b = position + new Vector3(0f, 10f, 0f);
					float duration = 0.5f;
					Sequence sequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
					sequence.Append(HOTween.To(this.ArrowAcceleration.transform, duration, "position", position));
					sequence.Append(HOTween.To(this.ArrowAcceleration.transform, duration, "position", b));
					sequence.Play();
				}
			}
		}
	}
}
