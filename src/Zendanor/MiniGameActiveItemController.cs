/*
 * Drives a minigame building on the map. It registers itself with the map controller in Awake,
 * sets its badge from the minigame in OnStart, and on tap either launches the minigame or opens
 * its popup. SetState records the lock state and shows the badge. SpawnDoll places the minigame's
 * doll and its pet at the respawn point and links the two to each other.
 */
using UnityEngine;
using MiniGames;
using Zendanor.Constants;
using CytaVan.Core;
using Holoville.HOTween;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using Zendanor.Utils;

namespace Zendanor
{
    public class MiniGameActiveItemController : ActiveItemController
    {
        /// <summary>
        /// Serialized per building; the badge, doll, pet, scene name and popup argument are all
        /// derived from this value.
        /// </summary>
        [SerializeField]
        private MiniGameEnum minigame = MiniGameEnum.BalloonRush;
        public GameObject headerLock;

        private StateMGMapItem _currentState;
        [SerializeField]
        private Transform _pointEffectBuy;
        private DollMapController dollMapTmp;

        public MiniGameEnum MiniGame
        {
            get
            {
                return minigame;
            }
        }

		public override void OnStart()
		{
			base.OnStart();

			MinigameBadgeCollectionUtils.SetBadgeById(Badge, minigame);
		}

        /// <summary>
        /// Registration happens in Awake, so the map controller knows about the building before
        /// this object's Start runs.
        /// </summary>
        void Awake()
        {
            MainGameFacade.Instance.MapController.AddMiniGameToDict(this);
            
        }

		public void OnBuy()
		{
            ShowEffectBuy();
        }

        public void SetState(StateMGMapItem state, bool badgesAllowed = true)
        {
            _currentState = state;
			// The badge is shown whenever badgesAllowed is true. Only LOCK and UNLOCK change the
			// lock display; any other state is simply stored.
			ShowBadge(true && badgesAllowed);
            switch (state)
            {
                case StateMGMapItem.LOCK: ShowLock(true); break;
                case StateMGMapItem.UNLOCK: ShowLock(false); break;
            }
        }

        private void ShowLock(bool locked = true)
        {
        }

        private void SpawnDoll()
        {
            int dollId = CytaVan.Core.MonoSingleton<DollSeller>.Instance.GetDollIdFromMiniGameId((int)minigame);
            DollMapController doll = LoadDollMap();
            doll.transform.position = _pointRespawnDoll.position;
            doll.SetDoll(dollId);
            // dollMapTmp must be set before SpawnPet runs, because SpawnPet assigns it as the
            // pet's doll, which gives the doll and the pet references to each other.
            dollMapTmp = doll;
            doll.Pet = SpawnPet();
        }

        private PetMapController SpawnPet()
        {
            // The pet id is read from the doll that belongs to this minigame, which is the same
            // doll SpawnDoll picks.
            int idPet = CytaVan.Core.MonoSingleton<DollManager>.Instance.GetDoll(CytaVan.Core.MonoSingleton<DollSeller>.Instance.GetDollIdFromMiniGameId((int)minigame)).pet.id;
            PetMapController pet = LoadPetMap();
            // The pet is offset 10 units along +x and 2 units along −z from the doll's respawn
            // point.
            pet.transform.position = _pointRespawnDoll.position + Vector3.right * 10 + Vector3.back * 2;
            pet.SetPet(idPet);
            pet.Doll = dollMapTmp;
            return pet;
        }

        private DollMapController LoadDollMap()
        {
            // Returns null when the prefab is not found in Resources.
            GameObject petModelPrefab = Resources.Load<GameObject>("Prefabs/MainGame/MapCharacters/prf_MapDoll");
            if (petModelPrefab != null)
            {
                petModelPrefab = Instantiate(petModelPrefab, _pointRespawnDoll.position, Quaternion.identity) as GameObject;
                return petModelPrefab.GetComponent<DollMapController>();
            }
            return null;
        }

        private PetMapController LoadPetMap()
        {
            GameObject petModelPrefab = Resources.Load<GameObject>("Prefabs/MainGame/MapCharacters/prf_MapPet");
            if (petModelPrefab != null)
            {
                petModelPrefab = Instantiate(petModelPrefab, _pointRespawnDoll.position, Quaternion.identity) as GameObject;
                return petModelPrefab.GetComponent<PetMapController>();
            }
            return null;
        }


        public void ShowEffectBuy()
        {
            Instantiate(ParticlesStorageMainGame.Instance.EffectBuyMG, _pointEffectBuy.position, Quaternion.identity);
        }

		protected override void OnTapEvent()
		{
            // During the tutorial step that disables the popup, the minigame starts directly.
            // Otherwise the camera position for this building is stored before the popup is shown
            // with the minigame as its argument.
            if (InsideDataController.Instance.TutorialController.isTutorial && 
                InsideDataController.Instance.TutorialController.isDisablePopupOpenMG)
            {
                MainGameFacade.Instance.MiniGamesController.ExecuteMiniGame((int)minigame);
            }
            else
            {
                InsideDataController.Instance.SetPosCamNext(MainGameFacade.Instance.MapCameraController.CamPositionFromObjectPosition(transform.position));
                PopUpManager.Instance.ShowPopUp<OpenMinigamePopupController>(minigame);
            }		
		}

        public override string GetNameScene()
        {
            return MiniGameEnumUtils.SceneName(minigame);
        }
    }
}
