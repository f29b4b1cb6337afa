/*
 * Starts the pet game's main scene behind a title. It shows the title, begins an additive async
 * load of "mgPRmain", waits half a second and then destroys itself.
 */
using UnityEngine;
using System.Collections;
using CytaVan.Core;

namespace MiniGames.PetRescue
{
  public class PrelodaerSceneController : MonoBehaviour 
  {
    public GameObject title;

  	void Start () 
  	{
      StartCoroutine( "PreloaderWork" );
  	}

    private IEnumerator PreloaderWork()
    {
      title.SetActive( true );

      // The load is not awaited; the fixed wait runs no matter how far the load has got.
      Application.LoadLevelAdditiveAsync( "mgPRmain" );

      yield return new WaitForSeconds( 0.5f );

      // Destroys after a further 0.1 s, so the title goes away with this object.
      Destroy( gameObject , 0.1f);
    }
  }
}
