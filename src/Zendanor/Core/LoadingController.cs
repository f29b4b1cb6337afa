/*
 * Runs the loading scene. Start kills all HOTween tweens, starts the progress animation, saves the
 * game, and then loads the scene named by Loader asynchronously. Loader.UnloadResources runs after
 * the load finishes.
 */
using System.Collections;

using CytaVan;
using CytaVan.Core;
using UnityEngine;

namespace Zendanor.Core
{
    /// <summary>
    /// Mini-manager which loads specified scene and shows its loading screen.
    /// </summary>
    public class LoadingController : MonoBehaviour
    {
		public LoadingController ()
		{
		}

        private void Start()
        {
            Debug.Log("Loading::Start Loading level: " + Loader.GetNextScene());
            
             // Стоп всех анимаций
             Holoville.HOTween.HOTween.Kill();
            
            FindObjectOfType<LoadingScreenProgressAnimator>().LaunchAnimation(); 
			
			// Save Game before next scene
			MonoSingleton<SaveGameInCloudController>.Instance.SaveGame();
            
            this.LoadNextLevel();
        }

        private void LoadNextLevel()
        {
            base.StartCoroutine("OnLoadingProcess");
        }

        private AsyncOperation asyncOp = null;

        private IEnumerator OnLoadingProcess()
        {
            string scene = Loader.GetNextScene();
			// With no next scene the coroutine ends at once, so no scene is loaded and
			// UnloadResources is not called.
			if (string.IsNullOrEmpty(scene)) {
				yield break;
			}
            asyncOp = UnityEngine.Application.LoadLevelAsync(scene);
            
            // Waits one frame per pass until the load completes, so the yield on asyncOp that
            // follows resumes right away.
            while (!asyncOp.isDone)
            {
                yield return 0;
            }
            
            yield return asyncOp;
            
            Loader.UnloadResources ();
        }
    }
}
