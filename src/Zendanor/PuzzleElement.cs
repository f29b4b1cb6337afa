/*
 * Serializable record of one puzzle element: its id, source prefab, local pose within the puzzle,
 * the MapDecor on the map and whether it is built. The decor id is derived from the source's name
 * and cached, and build or selection feedback spawns a particle effect chosen by the decor's size.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Core;

namespace Zendanor
{
    /**
     * Component for working with decor on map
     */ 
    [System.Serializable]
    public class PuzzleElement
    {
        /// <summary>
        /// The first characters of a source name, as many as this prefix has, are dropped before
        /// parsing the number.
        /// </summary>
        private const string namePrefix = "prf_decor";

        /**
         * Element Id 
         */
        public int id;

        /**
         * Original was changeble
         */ 
        public Object decorSource;
        /**
         * Position local relative transform of puzzle
         */ 
        public Vector3 positionLocal;
        /**
         * Rotation local relative transform of puzzle
         */ 
        public Quaternion rotationLocal;

        /**
       * Handler dacor obj 
       */
        public MapDecor decorOnMap;

        /**
         * The element of puzzle is set on the map
         */ 
        public bool built;

        /**
         * Id of decor, parsed on decor name
         */
        private int _decorId = -1;

        /// <summary>
        /// -1 marks not yet parsed; since TryParse sets result to 0 on failure, an unparsable name
        /// yields and caches 0.
        /// </summary>
        public int DecorId
        {
            get
            {
                if (_decorId < 0) { _decorId = ParseDecorId(); }
                return _decorId;
            }
        }

        /**
         * obtains decor id by name
         */
        private int ParseDecorId()
        {
            // Example: prf_decor12 loses its first nine characters, leaving 12; a name shorter
            // than nine characters makes Remove throw.
            var decorName = decorSource.name;

            //remove prefix
            decorName = decorName.Remove(0, namePrefix.Length);

            //parse int
            int result = -1;
            if (!int.TryParse(decorName, out result))
            {
                Debug.Log("PuzzleElement :: could not parse decor name " + decorName);
            }
            return result;
        }

        /// <summary>
        /// Plays the build sound, then spawns the size-matched build effect at the decor's
        /// position.
        /// </summary>
        public void OnBuild()
        {
            MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapOKBuild();
            ShowEffectBuilded();
        }

        public void ShowEffectSelected()
        {
            // Sizes other than S1, S2 and S3 spawn no effect; decorOnMap must be set.
            switch ((MapDecotSize)decorOnMap.Size)
            {
                case MapDecotSize.S1:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementSelected1, decorOnMap.transform.position);
                    break;
                case MapDecotSize.S2:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementSelected2, decorOnMap.transform.position);
                    break;
                case MapDecotSize.S3:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementSelected3, decorOnMap.transform.position);
                    break;
            }
        }

        /// <summary>
        /// Same size mapping as the selected effect, using the build effect variants.
        /// </summary>
        public void ShowEffectBuilded()
        {
            switch ((MapDecotSize)decorOnMap.Size)
            {
                case MapDecotSize.S1:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementBuilded1, decorOnMap.transform.position);
                    break;
                case MapDecotSize.S2:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementBuilded2, decorOnMap.transform.position);
                    break;
                case MapDecotSize.S3:
                    GameUtils.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectPuzzleElementBuilded3, decorOnMap.transform.position);
                    break;
            }
        }
    }

}
