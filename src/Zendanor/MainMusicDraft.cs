/*
 * Spawns a copy of a serialized AudioSource at this object's position and plays it. In any scene
 * other than the main game scene this is the main theme; in the main game scene one of the ambient
 * sources is picked at random instead.
 */
using UnityEngine;
using CytaVan.Core;

namespace Zendanor
{
    public class MainMusicDraft : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _mainThem;
        [SerializeField]
        private AudioSource[] _ambients;

        public void PlayMusicBackGround()
        {
            if (Application.loadedLevelName != Constants.Scenes.MainGame)
            {
                AudioSource mainAudio = Instantiate(_mainThem, base.transform.position, Quaternion.identity) as AudioSource;
                mainAudio.Play();
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so every ambient index can be
                // picked.
                int randomAmbientIndex = Random.Range(0, _ambients.Length);
                AudioSource ambient = Instantiate(_ambients[randomAmbientIndex], base.transform.position, Quaternion.identity) as AudioSource;
                ambient.Play();
            }
        }


    }
}
