/*
 * Runs the chest reward popup as a chain of tween callbacks. Show clones the key and flies it
 * along a curved path, and when that finishes three chests spawn and spread out; chest taps are
 * accepted only once they land. A tap opens that chest and shrinks the others, then an award is
 * drawn from the award generator and floats until the tap area is pressed. The award either flies
 * to its counter or is granted at once, and the task series is marked processed. After a short
 * wait, Close destroys the chests, resets state and starts the next cut scene or doll offer, while
 * two click-lock flags keep each stage from firing twice or too early.
 */
using UnityEngine;
using System.Collections.Generic;

using CytaVan.Core;

using Zendanor.Award;
using Zendanor.Core;

namespace Zendanor
{
	public class ChestPrizePopup : MonoBehaviour
	{
		/// <summary>
		/// Seconds shared by the key's path flight and by the chests' spread, scale and spin
		/// tweens.
		/// </summary>
		private const float ANIMATION_PATH_TIME = 1.25f;

		[SerializeField]
		private GameObject shading;

		[SerializeField]
		private Transform _posCentralChest;

		[SerializeField]
		private Transform _posOpenChest;

		[SerializeField]
		private GameObject _awardGO;

		[SerializeField]
		private GameObject _areaTapToGetAward;

		[SerializeField]
		private AwardIconHolder _awardIcon;

		[SerializeField]
		private Transform[] chestFlightTrace;
		/// <summary>
		/// Local positions cached from chestFlightTrace in Start, because the HOTween path plugin
		/// takes a Vector3 array rather than transforms.
		/// </summary>
		private Vector3[] chestFlightTraceV;

		/// <summary>
		/// Index 0 is where the award appears and 1 and 2 are the ends of its two flight legs, so
		/// at least three entries are needed.
		/// </summary>
		[SerializeField]
		private Transform[] awardFlightTrace;
		private Vector3[] awardFlightTraceV;

		/// <summary>
		/// Read with the award enum's integer value minus one, only for COOKIES, CRYSTALS and LIFE.
		/// </summary>
		[SerializeField]
		private Transform[] awardFlightOutPosition;

		[SerializeField]
		private bool isClickLockedChest = true; //for avoiding user busting touch

		/// <summary>
		/// Cleared only once the award has finished arriving, and set again by the first award tap.
		/// </summary>
		private bool isClickLockedAward = true; //for avoiding user busting touch

		private ChestPrizePopupItem _chestLeft;
		private ChestPrizePopupItem _chestRight;
		private ChestPrizePopupItem _chestCentral;
		/// <summary>
		/// A chest's index in this list is the id it passes back on click: central is added first
		/// (0), then left (1), then right (2).
		/// </summary>
		private List<ChestPrizePopupItem> chests = new List<ChestPrizePopupItem>(3);

		/// <summary>
		/// Makes a second Show return early while the popup is open; Reset clears it at the end of
		/// Close.
		/// </summary>
		private bool isShown = false;

		private tk2dBaseSprite shadingSprite;
		/// <summary>
		/// The shading sprite's authored alpha, captured in Start before Reset zeroes it, and used
		/// as the fade-in target.
		/// </summary>
		private float shadingAlphaOriginal;

		[SerializeField]
		private GameObject _chestPrf;

		private GameObject _key;

		private CloudTasksControllerMainGUI cloudTasks;

		private AwardContainer award;

		/// <summary>
		/// Seconds for one leg of the award's idle yoyo bob and sway.
		/// </summary>
		private float floatingPeriod = 3F;
		/// <summary>
		/// Degrees of Z tilt each way while idling; the award first turns to the negative side,
		/// then sways to the positive.
		/// </summary>
		private float floatingRotation = 5F;
		
		private Holoville.HOTween.Tweener floatingAnim1;
		private Holoville.HOTween.Tweener floatingAnim2;

		private void Start()
		{
			awardFlightTraceV = new Vector3[awardFlightTrace.Length];
			for(int i=0; i<awardFlightTrace.Length; i++)
			{
				awardFlightTraceV[i] = awardFlightTrace[i].localPosition;
			}

			chestFlightTraceV = new Vector3[chestFlightTrace.Length];
			for(int i=0; i<chestFlightTrace.Length; i++)
			{
				chestFlightTraceV[i] = chestFlightTrace[i].localPosition;
			}

			// The original alpha must be read before Reset, which sets it to zero; swapping the
			// order would make the fade-in target zero.
			shadingSprite = shading.GetComponent<tk2dBaseSprite>();
			shadingAlphaOriginal = shadingAplha;

			Reset();
		}
		
		/// <summary>
		/// Returns to the hidden idle state: both click locks on, the chest list emptied (Close
		/// destroys the chests first), award cleared, award object back at trace point 0 with unit
		/// scale, and shading transparent and inactive.
		/// </summary>
		private void Reset()
		{
			isShown = false;
			isClickLockedChest = true;
			isClickLockedAward = true;
			chests.Clear();

			award = null;

			_areaTapToGetAward.SetActive(false);
			
			_awardGO.transform.localScale = Vector3.one;
			_awardGO.transform.localPosition = awardFlightTrace[0].localPosition;
			_awardGO.transform.localRotation = Quaternion.identity;
			_awardGO.SetActive(false);
			
			_awardIcon.transform.localScale = Vector3.one;
			_awardIcon.transform.localPosition = Vector3.zero;

			shadingAplha = 0f;
			shading.SetActive(false);
		}

		public void Show(GameObject key)
		{
			if(isShown)
				return;

			// Works on a clone turned 180 degrees about Y and hides the source key; the clone is
			// parented to the popup so its localPosition is tweened in popup space.
			_key = Instantiate(key, key.transform.position, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
			key.SetActive(false);
			
			_key.transform.parent = transform;

			AnimateChestFlyOut(_key.transform);

			// Touches stay locked for the whole popup and are released only in Close.
			MainGameFacade.Instance.InputLogic.LockAllTouches(true);
			
			isShown = true;

			// Kept so Close can set IsShown on it when the popup ends.
			cloudTasks = GameObject.FindObjectOfType<CloudTasksControllerMainGUI>();
		}

		/// <summary>
		/// Called from the completion of the right chest's spread tween; from here on, chest taps
		/// are accepted.
		/// </summary>
		private void OnShownAndReady()
		{
			isClickLockedChest = false;

			_chestCentral.ShowFog(true);
			_chestCentral.ShowGlow(true);

			_chestLeft.ShowFog(true);
			_chestLeft.ShowGlow(true);

			_chestRight.ShowFog(true);
			_chestRight.ShowGlow(true);
		}

		private void SetAward()
		{
			// First picks the award type for main-game boxes, then builds a concrete award of that
			// type.
			MainGameAwardEnum awardEnum = InsideDataController.Instance.AwardGenerator.ChooseAwardForType(AwardGenerator.BoxAwardType.MAIN_GAME);

			award = InsideDataController.Instance.AwardGenerator.GenerateAward(awardEnum);

			Debug.Log("BonusPopupController :: SetAward " + award.ToString());

			_awardGO.SetActive(true);

			AwardContainer.SetIconWithAward(award, _awardIcon);

			// Starts small at trace point 0, so ShowAwardAnimation can grow it to 0.85 and then 1
			// while it flies.
			_awardGO.transform.localScale = Vector3.one * 0.2f;
			_awardGO.transform.localPosition = awardFlightTrace[0].localPosition;
		}

		private void Close()
		{
			// Chests destroyed earlier compare equal to null under Unity's overloaded operator, so
			// only the opened chest is destroyed here.
			for(int icx = 0; icx < chests.Count; icx++)
			{
				ChestPrizePopupItem ci = chests[icx];
				if(ci != null)
				{
					GameObject.Destroy(ci.gameObject);
				}
			}

			// Kept before Reset nulls award, so the routing below still sees what was won.
			AwardContainer gainedAward = award;

			Reset();

			MainGameFacade.Instance.InputLogic.LockAllTouches(false);

			// A doll starts the doll cut scene with the presented doll (none when every doll is
			// owned), and a garment ends here.
			// Any other award enters the game at the active task series, or, when none is active,
			// offers the next unpurchased doll; -1 means none remain.
			if(gainedAward != null && gainedAward.AwardEnum == MainGameAwardEnum.DOLL)
			{
				int dollId = DollSeller.Instance.PresentDoll();
				
				if(dollId > -1)
					MainGameFacade.Instance.CutScenesManager.CSBuyDoll.Execute(dollId, null);
			}
			else if(gainedAward != null && gainedAward.AwardEnum != MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL && gainedAward.AwardEnum != MainGameAwardEnum.DOLL)
			{
				GameTasksSeries gameTasksSeries = GameTaskController.Instance.GetAnyActiveTasksSeries();
				if(gameTasksSeries != null)
				{
					MainGameFacade.Instance.CutScenesManager.CSEnterToGame.Execute(gameTasksSeries.DollId, 
                  		MainGameFacade.Instance.CutScenesManager.GetCutSceneBuilding(gameTasksSeries.ActiveTask.Condition.keyNameEnum, gameTasksSeries.ActiveTask.Condition.parameters),
						delegate {

							MainGameFacade.Instance.MiniGamesController.Init();
							MainGameFacade.Instance.MapDollsController.Init();

						});
				}
				else
				{
					int nonOurchaseDollId = DollSeller.Instance.GetNextUnpurchasedDoll();
					if(nonOurchaseDollId > -1)
					{
						PopUpManager.Instance.CloseAll();
						PopUpManager.Instance.ShowPopUp<BuyDollController>(new object[] { nonOurchaseDollId, new System.Action(delegate {
							
							MainGameFacade.Instance.CutScenesManager.CSBuyDoll.Execute(nonOurchaseDollId, delegate {
								MainGameFacade.Instance.MiniGamesController.Init();
								MainGameFacade.Instance.MapDollsController.Init();
							});
						}) });
					}
				}
			}

			cloudTasks.IsShown = true;
		}

		private void AnimateChestFlyOut(Transform key)
		{
			// The key follows a curved path through the cached points; on completion it is
			// destroyed and the chests spawn, while the shading fades in alongside.
			Holoville.HOTween.Plugins.PlugVector3Path path = new Holoville.HOTween.Plugins.PlugVector3Path(chestFlightTraceV, Holoville.HOTween.PathType.Curved);

			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
			parms.Prop("localPosition", path);
			parms.Ease(Holoville.HOTween.EaseType.EaseInOutSine);

			Holoville.HOTween.HOTween.To(key, ChestPrizePopup.ANIMATION_PATH_TIME, parms)
				.ApplyCallback( Holoville.HOTween.CallbackType.OnComplete, delegate {
					
					GameObject.Destroy( key.gameObject, 0 );
					
					TrippleChest();
				});
			
			FadeInShading();
		}
		
		/// <summary>
		/// Reads and writes only the shading sprite's alpha; FadeInShading tweens it by its string
		/// name, so renaming it breaks the fade.
		/// </summary>
		public float shadingAplha
		{
			get { return shadingSprite.color.a; }
			set { Color c = shadingSprite.color; c.a = value; shadingSprite.color = c; }
		}

		private void FadeInShading()
		{
			shadingAplha = 0;

			shading.SetActive(true);

			// Linear fade from 0 to the original alpha over 1 second, after a 0.5 second delay.
			Holoville.HOTween.HOTween.To(this, 1, "shadingAplha", shadingAlphaOriginal, false, Holoville.HOTween.EaseType.Linear, 0.5f);
		}

		private void TrippleChest()
		{
			_chestCentral = CloneChest( _chestPrf );
			_chestLeft = CloneChest( _chestPrf );
			_chestRight = CloneChest(_chestPrf);

			SplitThreeChestAnimation();
		}

		/// <summary>
		/// Spawns an active copy at the central position, parents it to the popup, and registers
		/// OnChestClickEvent with its list index as the id.
		/// </summary>
		private ChestPrizePopupItem CloneChest(GameObject original)
		{
			GameObject newChest = Instantiate(original, _posCentralChest.localPosition, Quaternion.identity) as GameObject;
			newChest.SetActive(true);

			Transform objT = newChest.transform;
			objT.parent = transform;
			objT.localPosition = _posCentralChest.transform.localPosition;

			ChestPrizePopupItem item = newChest.GetComponent<ChestPrizePopupItem>();
			chests.Add(item);

			item.RegisterCallback(OnChestClickEvent, chests.Count-1);

			return item;
		}

		private void SplitThreeChestAnimation()
		{
			_chestCentral.ShowFog(true);
			_chestCentral.ShowGlow(true);
			
			_chestLeft.ShowFog(true);
			_chestLeft.ShowGlow(true);
			
			_chestRight.ShowFog(true);
			_chestRight.ShowGlow(true);

			float deltaFromCentre = 90F;
			// The side offset shrinks with the screen ratio: a ratio of 1 gives 310 units and a
			// ratio of 2 gives 155, while every chest drops 90 units.
			float deltaSide = 310f / ScreenUtils.Instance.ratio;
			
			float duration = ANIMATION_PATH_TIME;
			Holoville.HOTween.HOTween.To(_chestCentral.gameObject.transform, duration, "localPosition", _posCentralChest.localPosition + Vector3.down * deltaFromCentre, false, Holoville.HOTween.EaseType.EaseOutCirc, 0f);
			Holoville.HOTween.HOTween.To(_chestLeft.gameObject.transform, duration, "localPosition", _posCentralChest.localPosition + Vector3.left * deltaSide + Vector3.down * deltaFromCentre, false, Holoville.HOTween.EaseType.EaseOutCirc, 0f);
			// Only the right chest's tween carries the completion callback; all three share one
			// duration, so all have landed when it fires.
			Holoville.HOTween.HOTween.To(_chestRight.gameObject.transform, duration, "localPosition", _posCentralChest.localPosition + Vector3.right * deltaSide + Vector3.down * deltaFromCentre, false, Holoville.HOTween.EaseType.EaseOutCirc, 0f)
				.ApplyCallback(Holoville.HOTween.CallbackType.OnComplete, ()=>{

					OnShownAndReady();

					_chestCentral.AnimatorChest.PlaySwing();
					_chestLeft.AnimatorChest.PlaySwing();
					_chestRight.AnimatorChest.PlaySwing();
					
				});

			Holoville.HOTween.TweenParms sizetp = new Holoville.HOTween.TweenParms();
			// Relative scale: each chest grows by 0.6 on top of its current scale, so 1 becomes
			// 1.6.
			sizetp.Prop("localScale", Vector3.one * 0.6f, true);
			sizetp.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
			Holoville.HOTween.HOTween.To(_chestCentral.gameObject.transform, duration, sizetp);
			Holoville.HOTween.HOTween.To(_chestLeft.gameObject.transform, duration, sizetp);
			Holoville.HOTween.HOTween.To(_chestRight.gameObject.transform, duration, sizetp);

			// A relative one-turn spin about Y, applied to the first child of each chest's
			// animator over the same duration.
			Holoville.HOTween.TweenParms rotateTp = new Holoville.HOTween.TweenParms().Prop("localRotation", new Vector3(0f, 360f, 0f), true);
			rotateTp.Loops(1);
			rotateTp.Ease(Holoville.HOTween.EaseType.EaseOutCirc);
			Holoville.HOTween.HOTween.To(_chestCentral.AnimatorChest.gameObject.transform.GetChild(0), duration, rotateTp);
			Holoville.HOTween.HOTween.To(_chestLeft.AnimatorChest.gameObject.transform.GetChild(0), duration, rotateTp);
			Holoville.HOTween.HOTween.To(_chestRight.AnimatorChest.gameObject.transform.GetChild(0), duration, rotateTp);

			// Leaves InputLogic with its general lock cleared but touches still locked.
			InsideDataController.Instance.InputLogic.LockAll(false);
			InsideDataController.Instance.InputLogic.LockAllTouches(true);
		}

		private void StartChestParticles(Transform chest)
		{
			GameObject prefab = Instantiate(CloudTasksEffectStorage.Instance.Effect_ChestHighlidht) as GameObject;
			Transform pt = prefab.transform;
			pt.parent = chest;
			pt.localPosition = Vector3.zero;
			pt.localScale = Vector3.one;
		}

		/// <summary>
		/// The chosen chest loses its effects, turns upright, moves to the open spot and grows by
		/// 0.5. It then plays opening, waits 0.75s, cheers, spawns the open effect and calls
		/// OnChestOpened, about 1.75s after the tap.
		/// </summary>
		private void SelectedChestOpenAnimation(int chestId)
		{
			for(int ichx = 0; ichx < chests.Count; ichx++)
			{
				ChestPrizePopupItem ci = chests[ichx];
				Holoville.HOTween.HOTween.Kill(ci);

				if(ichx == chestId)
				{
					ci.ShowFog(false);
					ci.ShowGlow(false);

					Holoville.HOTween.HOTween.To(ci.gameObject.transform, 1.0f, "localRotation", Quaternion.identity);
					Holoville.HOTween.HOTween.To(ci.gameObject.transform, 1.0f, "localPosition", _posOpenChest.localPosition);
					
					Holoville.HOTween.Sequence s = new Holoville.HOTween.Sequence();
					s.Append( Holoville.HOTween.HOTween.To(ci.gameObject.transform, 1.0f, "localScale", Vector3.one*0.5f, true));
					s.AppendCallback(delegate {

						ci.AnimatorChest.PlayOpening();
					
					});
					s.AppendInterval(0.75f);
					s.AppendCallback(delegate {

						MainGameFacade.Instance.MainGameController.MusicManager.PlayCheers();
						GameUtils.SpawnEffectInPosition(CloudTasksEffectStorage.Instance.Effect_ChestOpen, ci.gameObject.transform.position + Vector3.forward*350f, 10);
						OnChestOpened();
					
					});
					s.Play();
				}
				else
				{
					ChestPrizePopupItem ci2 = chests[ichx];

					Holoville.HOTween.HOTween.To(ci2.gameObject.transform, 0.5f, "localScale", Vector3.zero);
					ci2.ShowFog(false);
					ci2.ShowGlow(false);

					// Destroyed at 0.52s, just after the 0.5s shrink ends, so they are gone well
					// before FlyAwayChest runs.
					GameObject.Destroy(ci2.gameObject, 0.52f);
				}
			}
		}

		private void FlyAwayChest()
		{
			// The other two chests are already destroyed, so the first live chest is the opened
			// one; it shrinks to zero over 1.5s after a 0.4s delay while the award rises.
			for(int icx = 0; icx < chests.Count; icx++)
			{
				ChestPrizePopupItem ci = chests[icx];
				if(ci != null && ci.isActiveAndEnabled)
				{
					Holoville.HOTween.HOTween.To(ci.gameObject.transform, 1.5f, "localScale", Vector3.zero, false, Holoville.HOTween.EaseType.EaseInExpo, 0.4f);
					break;
				}
			}
		}

		private void ShowAwardAnimation()
		{
			SetAward();

			// Turns to the negative tilt over the same 2 seconds the flight takes, so the idle
			// sway starts from that side.
			Holoville.HOTween.HOTween.To(_awardGO.transform, 2f, "localRotation", Quaternion.Euler(0, 0, -floatingRotation));

			Holoville.HOTween.Sequence s = new Holoville.HOTween.Sequence();
			// Two legs: 0.7s to trace point 1, then 1.3s to point 2, alongside the scale going 0.2
			// to 0.85 to 1.
			s.Append(Holoville.HOTween.HOTween.To(_awardGO.transform, 0.7f, "localPosition", awardFlightTrace[1].localPosition, false, Holoville.HOTween.EaseType.EaseOutCubic, 0f));
			s.Append(Holoville.HOTween.HOTween.To(_awardGO.transform, 1.3f, "localPosition", awardFlightTrace[2].localPosition, false, Holoville.HOTween.EaseType.EaseInOutQuad, 0f));
			s.Play();

			s = new Holoville.HOTween.Sequence();
			s.Append(Holoville.HOTween.HOTween.To(_awardGO.transform, 0.7f, "localScale", Vector3.one * 0.85f, false, Holoville.HOTween.EaseType.EaseOutCubic, 0f));
			s.Append(Holoville.HOTween.HOTween.To(_awardGO.transform, 1.3f, "localScale", Vector3.one * 1f, false, Holoville.HOTween.EaseType.EaseInOutQuad, 0f));
			// After the 2 seconds, the tap area appears, idling starts and award taps are
			// accepted.
			s.AppendCallback(delegate {

				_areaTapToGetAward.SetActive(true);

				StartAwardIdleAnimation();

				isClickLockedAward = false;
			});
			s.Play();
		}

		private void StartAwardIdleAnimation()
		{
			Holoville.HOTween.TweenParms fp = new Holoville.HOTween.TweenParms();
			// Bobs local Y with PlugVector3Y(15), looping yoyo forever; the sway below waits 3 /
			// 2.5 = 1.2 seconds, so bob and sway run out of phase.
			fp.Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(15f));
			fp.Loops(-1, Holoville.HOTween.LoopType.Yoyo);
			fp.Ease(Holoville.HOTween.EaseType.EaseInOutSine);
			floatingAnim1 = Holoville.HOTween.HOTween.To(_awardGO.transform, floatingPeriod, fp);
			
			 fp = new Holoville.HOTween.TweenParms();
			fp.Prop("localRotation", Quaternion.Euler(0, 0, floatingRotation));
			fp.Loops(-1, Holoville.HOTween.LoopType.Yoyo);
			fp.Ease(Holoville.HOTween.EaseType.EaseInOutSine);
			fp.Delay(floatingPeriod/2.5f);
			floatingAnim2 = Holoville.HOTween.HOTween.To(_awardGO.transform, floatingPeriod, fp);
		}

		private void MoveGainedAwardAnimation()
		{

			// Kills every tween on the award object, including the endless idle loops; with no
			// award, it stops here.
			Holoville.HOTween.HOTween.Kill(_awardGO.transform);

			if(award == null)
			{
				return;
			}

			// A target derived from screen size, used for award types without a counter entry; a
			// 1000x600 screen gives (600, 420).
			Vector3 dict = new Vector3(Screen.width*0.6f, Screen.height*0.7f, _awardIcon.transform.localPosition.z);

			switch(award.AwardEnum)
			{
			case MainGameAwardEnum.COOKIES:
			case MainGameAwardEnum.CRYSTALS:
			case MainGameAwardEnum.LIFE:

				// The index is the enum value minus one, so these three values must fall inside
				// awardFlightOutPosition; z keeps the icon's depth.
				dict = awardFlightOutPosition[(int)(award.AwardEnum-1)].localPosition;
				dict.z = _awardIcon.transform.localPosition.z;

				break;
			}

			Holoville.HOTween.HOTween.To(_awardIcon.transform, 1.35f, "localScale", Vector3.one * 0.7f);
			// The icon moves for 1.4s while shrinking to 0.7, then shrinks to zero over 0.5s as
			// OnAwardAnimated runs.
			Holoville.HOTween.HOTween.To(_awardIcon.transform, 1.4f, "localPosition", dict, false, Holoville.HOTween.EaseType.EaseOutCubic, 0f)
				.ApplyCallback(Holoville.HOTween.CallbackType.OnComplete, ()=>{

					Holoville.HOTween.HOTween.To(_awardIcon.transform, 0.5f, "localScale", Vector3.zero);

					OnAwardAnimated();
				});
		}

		//chest event
		private void OnChestClickEvent(int chestId)
		{
			// Only the first tap after OnShownAndReady counts; the lock set here stays on through
			// Reset until the next spread completes.
			if(isClickLockedChest)
				return;

			SelectedChestOpenAnimation(chestId);

			GameObject.Destroy( _key.gameObject );
		
			isClickLockedChest = true;
		}

		private void OnChestOpened()
		{
			FlyAwayChest();

			ShowAwardAnimation();
		}

		//award event
		public void OnGetAwardClick()
		{
			if(isClickLockedAward)
				return;

			// Garments and dolls have no counter to fly to, so they are granted at once; other
			// types fly first.
			if(award != null && (award.AwardEnum == MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL || award.AwardEnum == MainGameAwardEnum.DOLL))
			{
				OnAwardAnimated();
			}
			else
			{
				MoveGainedAwardAnimation();
			}

			isClickLockedAward = true;
		}

		private void OnAwardAnimated()
		{
			if(award != null)
			{
				// Prefers a completed series that is not yet processed, otherwise takes the active
				// one; either is then marked processed.
				GameTasksSeries gameTasksSeries = GameTaskController.Instance.GetTasksSeriesComplite();

				if(gameTasksSeries == null || gameTasksSeries.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
				{
					gameTasksSeries = GameTaskController.Instance.GetTasksSeriesActive();
				}

				gameTasksSeries.SetState(GameTasksSeriesState.COMPLITE_AND_PROCESSED);

				AwardContainer.OnGainAward(award);

				// Counts the opened chest for the active doll, then either advances or resets the
				// generator's count of awards without garments.
				InsideDataController.Instance.insideDataModel.GetDollMotivationInfo(InsideDataController.Instance.insideDataModel.GetActiveDollId()).countOpenChests++;

				if(award.AwardEnum != MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL)
				{
					InsideDataController.Instance.AwardGenerator.UpdateCountAwardsWithoutGarments();
				}
				else
				{
					InsideDataController.Instance.AwardGenerator.ResetCountAwardsWithoutGarments();
				}
			}
			
			// Gives the last animations 0.8 seconds before Close tears the popup down.
			StartCoroutine(GameUtils.Waiting(0.8f, delegate {
				Close();
			}));
		}
	}
}
