/*
 * Holds the game's sound clips and plays them through the inherited PlayFx; serializable so the
 * clips can be assigned in the inspector.
 */
using UnityEngine;

namespace MiniGames.PetRescue
{
    [System.Serializable]
    public class MG2MusicManager : MGMusicManager
    {
        [SerializeField]
        private AudioClip balloon;

        /// <summary>
        /// Collapse and cookie bonus sounds are clip arrays, passed whole to the PlayFx overload
        /// that takes an array.
        /// </summary>
        [SerializeField]
        private AudioClip[] collapse;

        [SerializeField]
        private AudioClip petCry;

        [SerializeField]
        private AudioClip cubeShift;

        [SerializeField]
        private AudioClip[] bonusCake;

        [SerializeField]
        private AudioClip bonusGem;

        [SerializeField]
        private AudioClip bonusTime;

        [SerializeField]
        private AudioClip bonusLife;



        public void PlayOnBalloon()
        {
            PlayFx(balloon);
        }

        public void PlayOnCollapse()
        {
            PlayFx(collapse);
        }


        public void PlayPet()
        {
            PlayFx(petCry);
        }

        public void PlayOnCubeShift()
        {
            PlayFx(cubeShift);            
        }

        /// <summary>
        /// COOKIE plays the cake clips, while GEM, LIFE and TIME each play their own clip; any
        /// other award plays nothing.
        /// </summary>
        public override void PlayOnBonus(AwardEnum b)
        {
            switch (b)
            {
                case AwardEnum.COOKIE:
                    {
                        PlayFx(bonusCake);
                        break;
                    }
                case AwardEnum.GEM:
                    {
                        PlayFx(bonusGem);
                        break;
                    }
                case AwardEnum.LIFE:
                    {
                        PlayFx(bonusLife);
                        break;
                    }
                case AwardEnum.TIME:
                    {
                        PlayFx(bonusTime);
                        break;
                    }
            }
        }
    }
}
